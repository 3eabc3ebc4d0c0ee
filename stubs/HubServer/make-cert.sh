#!/usr/bin/env bash
# Makes the hub stand-in's HTTPS certificate (127.0.0.1 and localhost) and trusts it on this
# machine, since the SDK connects with ChannelCredentials.SecureSsl. Run as root; safe to rerun.
set -euo pipefail
cd "$(dirname "$0")"
mkdir -p certs
if [ ! -s certs/hub.crt ] || ! openssl x509 -checkend 86400 -noout -in certs/hub.crt >/dev/null; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 825 -subj "/CN=hub stand-in" \
    -keyout certs/hub.key -out certs/hub.crt \
    -addext "subjectAltName=IP:127.0.0.1,DNS:localhost" \
    -addext "basicConstraints=critical,CA:TRUE" \
    -addext "keyUsage=critical,digitalSignature,keyEncipherment,keyCertSign" \
    -addext "extendedKeyUsage=serverAuth" 2>/dev/null
fi
trusted=/usr/local/share/ca-certificates/hub-stand-in.crt
if ! cmp -s certs/hub.crt "$trusted"; then
  cp certs/hub.crt "$trusted"
  update-ca-certificates >/dev/null
fi
