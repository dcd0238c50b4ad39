using System.Collections.Generic;

/// <summary>
/// The queue of server requests: Add keeps a command until Flush sends it, Update drives the sent
/// ones until they finish (answered or timed out).
/// </summary>
public class CommandsManager : Singleton<CommandsManager>
{
    List<BLCommand> queued = new List<BLCommand>();
    List<BLCommand> running = new List<BLCommand>();

    public void Add(BLCommand command)
    {
        queued.Add(command);
    }

    public void Flush()
    {
        List<BLCommand> toSend = queued;
        queued = new List<BLCommand>();
        for (int i = 0; i < toSend.Count; i++)
        {
            toSend[i].Execute();
            running.Add(toSend[i]);
        }
    }

    public void Update()
    {
        // A copy is walked because a callback may queue and flush new commands.
        BLCommand[] current = running.ToArray();
        for (int i = 0; i < current.Length; i++)
        {
            current[i].Update();
            if (current[i].IsFinished())
                running.Remove(current[i]);
        }
    }
}
