// Applet side of the DataHubHost bridge, run before each page loads. window.datahub forwards
// every call to the host object the host registers as "datahub"; raiseEventAsync, which the host
// calls with an event's JSON, hands the event to the page as a "datahub" DOM event.
(function () {
    var host = window.chrome && window.chrome.webview ? window.chrome.webview.hostObjects.datahub : {};
    var local = {
        raiseEventAsync: function (eventJson) {
            window.dispatchEvent(new CustomEvent("datahub", { detail: JSON.parse(eventJson) }));
            return Promise.resolve();
        }
    };
    window.datahub = new Proxy(local, {
        get: function (target, name) { return name in target ? target[name] : host[name]; }
    });
})();
