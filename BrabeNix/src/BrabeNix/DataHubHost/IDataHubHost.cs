/*
 * Operations a data hub host offers to its caller. They cover session and token setup, applet and
 * window control, key-value storage, project directory inspection, icons and command info, and a
 * staging group that stages entities, sets their parents and reference updaters, and publishes or
 * drops the stage. Most data crosses as JSON or plain strings rather than typed objects. Callers
 * can listen for AppletClosed and register an event handler through SetEventInvoker.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BrabeNix.DataHubHost
{
    public interface IDataHubHost
    {
        event Action<AppletClosedArgs> AppletClosed;
        /// <summary>
        /// A settable async test that maps a publish entity to true or false.
        /// </summary>
        Func<Hub.Api.Mm.V1.Publish.Entity, Task<bool>> FilterEntitiesFunc { get; set; }
        Task SetAuthenticationTokenAsync(string authToken);
        Task DefineSessionAsync(string sessionParamsJson);
        Task<string> GetDefinedSessionAsync();
        Task<Dictionary<string, string>> ListWebAppletsAsync();
        Task CloseWebAppAsync(bool success);
        Task<string> GetClientAppInfoAsync();
        Task<string> GetLicenceSessionIdAsync();
        Task StoreKeyValueAsync(string key, string value);
        Task<string> GetKeyValueAsync(string key);
        Task<string> ListProjectDirectoryAsync(string projectPath);
        Task<string> CheckModificationAsync(string projectPath);
        Task<string> CheckUpdateAsync(string projectPath);
        Task<bool> CheckStageStatusAsync();
        Task<string> ListStageAsync();
        Task UpdateStagedEntityAsync(int id, string entityJson);
        Task<bool> PublishStageAsync();
        Task DropStageAsync();
        Task<int> StageEntityAsync(string headJson, string entityJson, string updatedEntityJson);
        Task SetStagedEntityParentAsync(int entityId, int parentEntityId, string referenceUpdaterType);
        Task SetStagedEntityTopLevelReferenceUpdaterAsync(int entityId, string referenceUpdaterType);
        Task StageProjectEntryAsync(string projectPath);
        Task AssociateEntityAsync(string referenceJson, string projectPath);
        Task UpdateProjectEntryAsync(string projectPath);
        Task RefreshProjectEntryAsync(string projectPath);
        Task<string> ListAllDatahubEntriesAsync();
        Task DetachDatahubEntityAsync(string projectPath);
        Task EnableWindows10DarkTitleBarAsync();
        Task<string> GetAccessTokenAsync(string options);
        Task<FormsCommandInfo> GetFormsCommandInfoAsync(string cmdId);
        Task<string> GetSVGIconAsync(string iconId, string style);
        Task QuickPublishAsync(string[] filepaths);
        /// <summary>
        /// Registers a handler that takes a string and returns a Task.
        /// </summary>
        void SetEventInvoker(Func<string, Task> handler);
        Task<string> GetJavascriptShim();
        Task<bool> ShouldShowEntityAsync(string entityJson);
    }
}
