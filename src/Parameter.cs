/*
 * Named-value bag passed along a command chain, keyed by string with untyped values.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WelreNia
{
	public class Parameter
	{
		public Dictionary<string,object> variables;
		
		public Parameter()
		{
			variables = new Dictionary<string , object>();
		}
		
		public Parameter(Dictionary<string,object> vars)
		{
			// The dictionary is copied, so later adds or removes do not reach the caller's
			// dictionary, though the stored objects are shared.
			variables = new Dictionary<string, object>( vars );
		}
		
		private object Get(string variablesName)
		{
			if(variables.ContainsKey(variablesName))
			{
				return variables[variablesName];
			}
			// A missing key and a stored null both read as null.
			return null;
		}
		
		private void Set(string variablesName, object value)
		{
			// Assigning null to an existing key removes it. Assigning null to an absent key stores
			// a null entry.
			if(variables.ContainsKey(variablesName) && value==null)
			{
				variables.Remove(variablesName);
				return;
			}
			variables[variablesName] = value;
		}
		
		public object this[string variablesName] {
			get { return Get(variablesName);}
			set { Set(variablesName, value);}
		}
	}
}
