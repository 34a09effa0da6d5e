/*
 * Collects the Command components an executor should run, taking them from one of three places
 * chosen by the fill setting: this object, a single child, or every direct child.
 */
using UnityEngine;

namespace WelreNia
{
  public class ExecutorFiller : TBBase
  {
    public GameObject commandObject;
    
    public ExecutionFillMethod fill = ExecutionFillMethod.ChildComponent;

    public Command[] GetCommands()
    {
      Command[] commands = new Command[0];
      switch(fill)
      {
        case ExecutionFillMethod.Component:
          commands = myTransform.GetComponents<Command>();
          break;
        case ExecutionFillMethod.ChildComponent:
          if(commandObject == null)
          {
            // Init runs first when myTransform is still null, because the loop below reads it.
            if(myTransform == null)
            {
              Init();
            }
            // Takes the commands of the first child that has any, and setting i to childCount ends
            // the loop. When no child has commands, the last child's empty result is returned.
            for(int i = 0; i < myTransform.childCount; i++)
            {
              commands = myTransform.GetChild(i).GetComponents<Command>();
              if(commands.Length > 0)
              {
                i = myTransform.childCount;
              }
            }
          }
          else
          {
            commands = commandObject.GetComponents<Command>();
          }
          break;
        case ExecutionFillMethod.ChildGameObjects:
          commands = gameObject.GetComponentsInDirectChildren<Command>();
          break;
      }
      return commands;
    }
  }
}
