/*
 * Holds a snapshot of the service's connection state: whether it is started, connected and has a
 * project attached, plus the tenancy, workspace and project descriptors. The setters are private,
 * so the constructor is the only place these values are set.
 */
namespace BrabeNix
{
    public class BrabeNixStatus
    {
        /// <summary>
        /// Stores each argument exactly as given; null descriptors are accepted and are not
        /// checked.
        /// </summary>
        public BrabeNixStatus(bool isServiceStarted, bool isProjectAttached, TenancyDescriptor tenancy, WorkspaceDescriptor workspace, ProjectDescriptor project, bool isConnected)
        {
            IsServiceStarted = isServiceStarted;
            IsProjectAttached = isProjectAttached;
            Tenancy = tenancy;
            Workspace = workspace;
            Project = project;
            IsConnected = isConnected;
        }
        public bool IsServiceStarted { get; private set; }

        public bool IsConnected { get;private set; }

        public bool IsProjectAttached { get; private set; }

        public TenancyDescriptor Tenancy { get; private set; }

        public WorkspaceDescriptor Workspace { get; private set; }

        public ProjectDescriptor Project { get; private set; }
    }
}
