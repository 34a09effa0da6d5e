/*
 * Passes a string from a linked input through as a tag name. A missing input sends an error and
 * falls back to the base string.
 */
namespace WelreNia
{
    public class VariableStringToTagScriptObject : VariableScriptObject
	{
		
		[UnityEngine.Header("In")]
		public ScriptObject inTagName;
		public string inTagNameOut = string.Empty;

		public override string GetString(string outValue)
		{

			if(inTagName != null)
			{
				return inTagName.GetString (inTagNameOut);
			}else{
				SendError("No Tag found (VariableStringToTagScriptObject)");
			}

			return base.GetString (outValue);
		}
	}
}
