namespace BrabeNix.NexusSession.WebApplets
{
    /// <summary>
    /// Applet ids used as keys in the session's applet URL dictionary.
    /// </summary>
    public static class AppletNames
    {
        public const string AttachProject = "attach-project"; // Used for attaching an entity to a project.

        public const string UploadFile = "upload-file"; // Used to upload files to Nexus Hub
        public const string FileManager = "file-manager"; // File Manager applet

        public const string DownloadFile = "download-file"; // Used to download files to the local drive
        public const string Homepage = "homepage"; // The Homepage applet
        public const string BatchJobService = "batch-job-service"; // A micro applet that serves for executing batch jobs as case script execution etc.
        /// <summary>
        /// The project applet.
        /// </summary>
        public const string Project = "project";
        public const string FileSync = "file-sync"; // Used to replicate and keep in sync file folders between local and remote sessions.
        public const string DrillholeService = "drillhole-service"; // A service used to provide drillholes and derived data as surfaces, interactive drillholes, traces over the Nexus Hub.

        /// <summary>
        /// The blob REST applets are for small files only; larger files go through the upload and
        /// download applets.
        /// </summary>
        public const string BlobRestUpload = "blob-rest-upload"; // Uploading small files directly to the nexus hub api blob storage
        public const string BlobRestDownload = "blob-rest-download"; // Downloading small files directly from the nexus hub api blob storage

        public const string Chat = "chat"; // The Chat applet

        /// <summary>
        /// For testing only; it serves the chat applet from localhost rather than from the hub.
        /// </summary>
        public const string ChatLocalhost = "chat-localhost"; // Serving Chat applet on localhost for testing purposes
    }
}
