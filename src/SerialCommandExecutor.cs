/*
 * Runs commands one after another: each command's completion event starts the next, and the
 * executor's own event fires after the last one. currentCommand holds the running index and is -1
 * when idle, which is what isExecuting reports. The parameter passed at start is handed to every
 * command.
 */
namespace WelreNia
{
  public class SerialCommandExecutor : CommandExecutor
  {
    public delegate void CompleteExecutorDelegate();
    public event CompleteExecutorDelegate IsExecutorComplete;

    public Command[] commandsToExecute = new Command[0];

    int currentCommand = -1;
    Parameter parameter;

    public SerialCommandExecutor() { }

    public SerialCommandExecutor(Command[] commands)
    {
      commandsToExecute = commands;
    }

    public override void StartCommandChain(Parameter parameter = null)
    {
      StartCommandChain(null, parameter);
    }

    public override void StartCommandChain(Command[] commands, Parameter parameter = null)
    {
      if(commands != null)
      {
        commandsToExecute = commands;
      }
      // An empty list returns without raising the completion event and leaves the executor idle.
      if(commandsToExecute.Length == 0)
      {
        return;
      }
      currentCommand = 0;
      this.parameter = parameter;
      commandsToExecute[currentCommand].IsCommandComplete += OnCommandComplete;
      commandsToExecute[currentCommand].StartExecute(parameter);
    }

    public override void OnCommandComplete(bool success)
    {
      // Unsubscribes so the finished command no longer reports to this executor.
      commandsToExecute[currentCommand].IsCommandComplete -= OnCommandComplete;
      currentCommand++;
      if(currentCommand == commandsToExecute.Length)
      {
        // Reset to idle before the event is raised, so a handler sees isExecuting as false and can
        // start a new chain.
        currentCommand = -1;
        Complete();
      }
      else
      {
        commandsToExecute[currentCommand].IsCommandComplete += OnCommandComplete;
        commandsToExecute[currentCommand].StartExecute(parameter);
      }
    }

    public override bool isExecuting()
    {
      return !(currentCommand == -1);
    }

    void Complete()
    {
      if(IsExecutorComplete != null)
      {
        IsExecutorComplete();
      }
    }
  }
}
