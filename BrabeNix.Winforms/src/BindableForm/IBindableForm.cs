/*
 * Contract for hosting an applet page bound to a data hub.
 */
using BrabeNix.DataHubHost;

namespace BrabeNix.Winforms.BindableForm
{
    public interface IBindableForm
    {
        Task BindControlAsync(IDataHubHost datahubHost, string appletUrl);
    }
}
