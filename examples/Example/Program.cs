// One command per library part: `dotnet run --project examples/Example -- <command> <arguments>`.
var commands = new Dictionary<string, Func<string[], Task>>
{
    ["hub"] = HubCommand.RunAsync,
    ["blockmodel"] = BlockModelCommand.RunAsync,
    ["dbtext"] = DbTextCommand.RunAsync,
    ["tristore"] = TriStoreCommand.RunAsync,
};

if (args.Length == 0 || !commands.TryGetValue(args[0], out var command))
{
    Console.WriteLine("commands: " + string.Join(", ", commands.Keys));
    return 1;
}
await command(args[1..]);
return 0;
