/*
 * Streams blobs to and from a REST endpoint, sending the session's site id, the blob id and a
 * bearer token as headers on each request. Downloads send a GET to the relative path download and
 * copy the response body into the caller's stream. Uploads POST to upload with a body that copies
 * from the caller's stream. Both directions go through the shared Copy loop, which reports
 * progress and lets the callback abort. One HttpClient is created on first use and then reused,
 * with its base address taken from the session.
 */
using Hub.Api.Mm.V1;
using BrabeNix.Authentication;
using BrabeNix.NexusSession;
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace BrabeNix.BlobTransfer
{
    public class RestBlobTransferService : IBlobTransferService
    {
        IAuthenticationService _authService;
        ISessionService _sessionService;
        /// <summary>
        /// Created lazily by the HttpClient property and null until the first transfer.
        /// </summary>
        HttpClient _httpClient;

        HttpClient HttpClient
        {
            get
            {
                if (_httpClient == null)
                {
                    // Base address of download service
                    var BaseAddress = _sessionService.GetApplet("blob-rest-download");
                    // The client is built only once, so the applet address is read on the first
                    // request and later session changes are not picked up.
                    this._httpClient = new HttpClient
                    {
                        BaseAddress = new Uri(BaseAddress)
                    };
                }

                return _httpClient;
            }
        }

        public RestBlobTransferService(IAuthenticationService authService, ISessionService sessionService)
        {
            _authService = authService;
            _sessionService = sessionService;
        }

        public async Task PullBlobAsync(string blobId, Stream stream, ProgressCallback progressCallback = null)
        {
            await PullBlobAsync(new BlobReference { Id = blobId }, stream, progressCallback);
        }
        
        async Task PullBlobAsync(BlobReference blobReference, Stream targetStream, ProgressCallback progressCallback)
        {
            // A new access token is requested for every pull.
            var token = await _authService.GetAccessTokenAsync();
            var request = new HttpRequestMessage(HttpMethod.Get, "download");
            request.Headers.Add("Nexus-Tenantid", _sessionService.SiteId);
            request.Headers.Add("Nexus-Blobid", blobReference.Id);
            request.Headers.Add("Authorization", "Bearer " + token);

            // ResponseHeadersRead returns once the headers arrive, so the body is streamed through
            // Copy rather than buffered in memory first.
            var response = await HttpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead);

            // A non-success status throws here, before anything is written to the target stream.
            response.EnsureSuccessStatusCode();
            // Progress is the share of the declared length already written; a true return aborts.
            await Copy(await response.Content.ReadAsStreamAsync(), targetStream, response.Content.Headers.ContentLength ?? 0, progressCallback);
        }

        /// <summary>
        /// Copies in 128 KiB reads, and the callback sees the fraction copied before the current
        /// chunk is written. With size 300 KiB and full reads it gets 0, about 0.43 and about 0.85,
        /// and never 1.
        /// </summary>
        static async Task Copy(Stream source, Stream target, long size, ProgressCallback progressCallback)
        {
            var buf = new byte[128 * 1024];
            long copied = 0;
            int read;
            while ((read = await source.ReadAsync(buf, 0, buf.Length)) > 0)
            {
                if (progressCallback?.Invoke((double)copied / size) ?? false)
                {
                    // Bytes already written stay in the target, so the caller's stream is left
                    // partly filled.
                    throw new Exception("Cancelled");
                }

                await target.WriteAsync(buf, 0, read);
                copied += read;
            }
        }

        /// <summary>
        /// Request body that reports progress as it is sent.
        /// </summary>
        class ProgressContent : StreamContent
        {
            readonly Stream _stream;
            readonly ulong _size;
            readonly ProgressCallback _progressCallback;

            public ProgressContent(Stream stream, ulong size, ProgressCallback progressCallback) : base(stream)
            {
                _stream = stream;
                _size = size;
                _progressCallback = progressCallback;
            }

            /// <summary>
            /// Overriding serialization sends the upload body through Copy, so progress is reported
            /// while HttpClient writes the request.
            /// </summary>
            protected override Task SerializeToStreamAsync(Stream stream, System.Net.TransportContext context) =>
                Copy(_stream, stream, (long)_size, _progressCallback);
        }

        public async Task PushBlobAsync(string blobId, Stream stream, ulong? size = null, ProgressCallback progressCallback = null)
        {
            // With no size given, stream.Length is used, which needs a seekable stream.
            await PushBlobAsync(new BlobReference { Id = blobId }, stream, (ulong)(size ?? (ulong)stream.Length), progressCallback);
        }

        async Task PushBlobAsync(BlobReference blobReference, Stream stream, ulong size, ProgressCallback progressCallback)
        {
            var token = await _authService.GetAccessTokenAsync();
            var request = new HttpRequestMessage(HttpMethod.Post, "upload");
            request.Headers.Add("Nexus-Tenantid", _sessionService.SiteId);
            request.Headers.Add("Nexus-Blobid", blobReference.Id);
            // The declared size goes out in its own header and is also the denominator for upload
            // progress.
            request.Headers.Add("Nexus-Content-Length", $"{size}");
            request.Headers.Add("Authorization", "Bearer " + token);
            request.Content = new ProgressContent(stream, size, progressCallback);

            var response = await HttpClient.SendAsync(request);
            response.EnsureSuccessStatusCode();
        }
    }
}
