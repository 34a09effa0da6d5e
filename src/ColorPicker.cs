/*
 * Builds a color palette from the direct child widgets. On each enable it paints child i and every
 * widget under it with AvailableColors[i], stores that color in the child's
 * SetColorVariableCommand components, gives the child's button the id i, and sets the shared
 * variable to the first color. A button click comes back as that id; it selects the matching color
 * and toggles the picker through the game model.
 */
using UnityEngine;

namespace WelreNia
{
  public class ColorPicker : TBBase
  {
    public Color[] AvailableColors;
    public ColorVariable Variable;

    private UIWidget[] widgets;

    public DoodleGameModel doodleGameModel;
    
    protected override void Init()
    {
      base.Init();
      ButtonViewPresenter[] buttons = this.GetComponentsInChildren<ButtonViewPresenter>(true);
      foreach(ButtonViewPresenter button in buttons)
      {
        // Inactive children are included, so buttons that are hidden at startup are subscribed
        // too.
        button.ClickedWithID += ColorChoosen;
      }
    }

    void OnEnable()
    {
      //Assign colors
      AssignColors();
    }

    public void AssignColors()
    {
      widgets = GameObjectExtension.GetComponentsInDirectChildren<UIWidget>(this.gameObject);
      for(int i = 0; i<widgets.Length; i++)
      {
        // Children beyond the number of colors are left unchanged.
        if(i < AvailableColors.Length)
        {
          //Assign color to parent
          widgets[i].color = AvailableColors[i];
          //Check if there are additional widgets in the children that have to be set too
          UIWidget[] subWidgets = widgets[i].GetComponentsInChildren<UIWidget>();
          for(int j = 0; j < subWidgets.Length; j++)
          {
            subWidgets[j].color = AvailableColors[i];
          }
          //Assign value of Variables command
          SetColorVariableCommand[] commands = widgets[i].GetComponentsInChildren<SetColorVariableCommand>();
          for(int k = 0; k < commands.Length; k++)
          {
            commands[k].Value = AvailableColors[i];
          }
          //Set button colors
          ButtonViewPresenter button = widgets[i].GetComponent<ButtonViewPresenter>();
          if(button != null)
          {
            button.iD = i.ToString();
            if(button.Button != null)
            {
              button.Button.SetAllColors(AvailableColors[i]);
            }
          }
        }
      }

      if(AvailableColors.Length > 0)
      {
        Variable.SetValue(AvailableColors[0]);
      }
    }

    void ColorChoosen(string colorString)
    {
      // The id is the child index written in AssignColors, so "2" selects AvailableColors[2]. The
      // picker is toggled even when the index is out of range.
      int index = int.Parse(colorString);
      if(index < AvailableColors.Length)
      {
        Variable.SetValue(AvailableColors[index]);
      }
      doodleGameModel.ToggleOpenCloseColorPicker();
    }
  }
}
