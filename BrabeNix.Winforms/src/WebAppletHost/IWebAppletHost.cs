using BrabeNix.DataHubHost;
using BrabeNix.Winforms.BindableForm;

namespace BrabeNix.Winforms.WebAppletHost
{
    /// <summary>
    /// Entry point for showing applets as windows or as embedded controls.
    /// </summary>
    public interface IWebAppletHost
    {
        /// <summary>
        /// Indicates the applet has been closed
        /// </summary>
        event Action<AppletClosedArgs> AppletClosed;

        /// <summary>
        /// Defines method to call on calls to FilterEntities
        /// </summary>
        Func<Hub.Api.Mm.V1.Publish.Entity, Task<bool>> FilterEntitiesFunc { get; set; }

        /// <summary>
        /// Opens a Windows Forms control containing an applet.
        /// </summary>
        /// <typeparam name="TForm">Type parameter for control to create. Can be used to override the default presentation.</typeparam>
        /// <param name="appletName">The name of the applet as advertised by the application manager service.</param>
        Task<Form> OpenWebFormAsync<TForm>(string appletName) where TForm : Form, IBindableForm;

        /// <summary>
        /// Opens a Windows Forms form with the default presentation containing an applet.
        /// </summary>
        /// <param name="appletName">The name of the applet as advertised by the application manager service.</param>
        Task<Form> OpenWebFormAsync(string appletName);

        /// <summary>
        /// Creates a Windows Forms user control with the default presentation containing an applet.
        /// </summary>
        /// <typeparam name="TUserControl">Type parameter for user control to create. Can be used to override the default presentation.</typeparam>
        /// <param name="appletName">The name of the applet as advertised by the application manager service.</param>
        Task<UserControl> CreateUserControlAsync<TUserControl>(string appletName) where TUserControl : UserControl, IBindableForm;

        /// <summary>
        /// Creates a Windows Forms user control with the default presentation containing an applet.
        /// </summary>
        /// <param name="appletName">The name of the applet as advertised by the application manager service.</param>
        Task<UserControl> CreateUserControlAsync(string appletName);
    }
}
