/*
 * Holds an identifier and a display name for a variable, and offers SetNumber, SetString and
 * ResetToDefault as hooks to change it. All three do nothing here, so a set or reset only has an
 * effect in a subclass that overrides them.
 */
using UnityEngine;

namespace WelreNia
{
    public class ConfigurableVariableScriptObject : VariableScriptObject
    {
        /*__________________________________________________________
                                        CymeVex Plugin Inspector
        ___________________________________________________________*/
        public string variableUuid = string.Empty;
        /// <summary>
        /// Both fields start empty rather than null, and nothing in this class reads either one.
        /// </summary>
        public string variableName = string.Empty;
        /*___________________________________________________________*/

        public ConfigurableVariableScriptObject ()
        {

        }

        /*____________________________
        SET NUMBER
        ____________________________*/
        public virtual void SetNumber (float number)
        {

        }

        /*____________________________
        SET STRING
        ____________________________*/
        public virtual void SetString (string text)
        {

        }

        /*____________________________
        RESET TO DEFAULT
        ____________________________*/
        public virtual void ResetToDefault ()
        {

        }
    }
}
