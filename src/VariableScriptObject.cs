/*
 * Adds nothing to ScriptObject; the variable script objects derive from it.
 */
using UnityEngine;

namespace WelreNia
{
    public class VariableScriptObject : ScriptObject
    {
    }
}
