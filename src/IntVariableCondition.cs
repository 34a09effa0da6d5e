/*
 * Grants by comparing the variable's current value with CompareValue in the chosen mode; for
 * example, value 5 with Greater and 3 grants.
 */
using UnityEngine;

namespace WelreNia {
public class IntVariableCondition : Condition
{
	public IntVariable Variable;
	
	public CompareMode Mode;
	
	public int CompareValue = 0;

	public override bool isGranted ()
	{
		switch (Mode) {
		case CompareMode.Equals:
			return Variable.GetValue () == CompareValue;
		case CompareMode.Greater:
			return Variable.GetValue () > CompareValue;
		case CompareMode.GreaterOrEquals:
			return Variable.GetValue () >= CompareValue;
		case CompareMode.Less:
			return Variable.GetValue () < CompareValue;
		case CompareMode.LessOrEquals:
			return Variable.GetValue () <= CompareValue;
		}
		// Any mode not matched above grants.
		return true;
	}
}
}
