// `dotnet run --project examples/DrillholePluginExample -- <project folder>`
await DrillholePluginCommand.Run(args);
