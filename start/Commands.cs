// The typed commands of the start: frames, input, pause, the renderer's stand-in (screen) and the
// inspector's part (attach / inspect) for the editor components.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace WelreNia.Start
{
	public static class Commands
	{
		public static void Run(TextReader input, TextWriter output)
		{
			string line;
			while (!EngineLoop.HasQuit && (line = input.ReadLine()) != null)
			{
				string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0 || words[0].StartsWith("#"))
				{
					continue;
				}
				try
				{
					Execute(words, output);
				}
				catch (Exception e)
				{
					output.WriteLine("! " + line + ": " + e.Message);
				}
			}
			EngineLoop.Quit();
		}

		static float F(string s)
		{
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		static void Execute(string[] w, TextWriter output)
		{
			switch (w[0])
			{
				case "wait":
					EngineLoop.RunSeconds(F(w[1]));
					break;
				case "tap":
					Input.SetTouches(new Vector2(F(w[1]), F(w[2])));
					EngineLoop.RunFrame();
					Input.SetTouches();
					EngineLoop.RunFrame();
					break;
				case "drag":
					Vector2 from = new Vector2(F(w[1]), F(w[2])), to = new Vector2(F(w[3]), F(w[4]));
					int frames = Math.Max(1, (int)Math.Round(F(w[5]) * EngineLoop.FrameRate));
					for (int i = 0; i <= frames; i++)
					{
						Input.SetTouches(from + (to - from) * ((float)i / frames));
						EngineLoop.RunFrame();
					}
					Input.SetTouches();
					EngineLoop.RunFrame();
					break;
				case "press":
					// press X1 Y1 X2 Y2 …: one finger held, one frame at each point, then released.
					for (int i = 1; i + 1 < w.Length; i += 2)
					{
						Input.SetTouches(new Vector2(F(w[i]), F(w[i + 1])));
						EngineLoop.RunFrame();
					}
					Input.SetTouches();
					EngineLoop.RunFrame();
					break;
				case "pinch":
					// pinch X Y D1 D2 S: finger 0 held at X,Y, finger 1 at X+D, D going from D1 to D2 over S seconds.
					{
						Vector2 at = new Vector2(F(w[1]), F(w[2]));
						int n = Math.Max(1, (int)Math.Round(F(w[5]) * EngineLoop.FrameRate));
						Input.SetTouches(at);
						EngineLoop.RunFrame();
						for (int i = 0; i <= n; i++)
						{
							Input.SetTouches(at, at + new Vector2(F(w[3]) + (F(w[4]) - F(w[3])) * i / n, 0));
							EngineLoop.RunFrame();
						}
						Input.SetTouches();
						EngineLoop.RunFrame();
					}
					break;
				case "key":
					KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1], true);
					Input.SetKey(key, true);
					EngineLoop.RunFrame();
					Input.SetKey(key, false);
					EngineLoop.RunFrame();
					break;
				case "tilt":
					Input.SetAcceleration(new Vector3(F(w[1]), F(w[2]), F(w[3])));
					break;
				case "pause":
					EngineLoop.SendApplicationPause(true);
					break;
				case "resume":
					EngineLoop.SendApplicationPause(false);
					break;
				case "screen":
					Screen(output);
					break;
				case "attach":
					Attach(w, output);
					break;
				case "inspect":
					Inspect(w[1], output);
					break;
				case "close":
					// The host app's call to close the book.
					WelreNia.API.MireVioAPI.CloseBook();
					EngineLoop.RunFrame();
					break;
				case "quit":
					EngineLoop.Quit();
					break;
				default:
					output.WriteLine("! unknown command " + w[0]);
					break;
			}
		}

		// What would be drawn: each visible widget in draw order with its path, kind, content,
		// screen rectangle and alpha. The draw calls are those of the last frame: a widget
		// destroyed at that frame's end is skipped.
		static void Screen(TextWriter output)
		{
			output.WriteLine("screen " + UnityEngine.Screen.width + "x" + UnityEngine.Screen.height);
			foreach (UIDrawCall dc in UIDrawCall.activeList.OrderBy(d => d.renderQueue).ToList())
			{
				foreach (UIWidget widget in dc.widgets.Where(w => w != null))
				{
					Camera cam = NGUITools.FindCameraForLayer(widget.gameObject.layer);
					Vector3[] corners = widget.worldCorners;
					Vector3 a = cam != null ? cam.WorldToScreenPoint(corners[0]) : corners[0];
					Vector3 b = cam != null ? cam.WorldToScreenPoint(corners[2]) : corners[2];
					output.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0} {1} \"{2}\" [{3:0},{4:0} {5:0}x{6:0}] alpha {7:0.##}{8}",
						Path(widget.transform), widget.GetType().Name, Content(widget), a.x, a.y, b.x - a.x, b.y - a.y, widget.finalAlpha, Mask(widget.panel)));
				}
			}
		}

		// A panel clipped by a texture mask shows its widgets only where the mask is opaque.
		static string Mask(UIPanel panel)
		{
			if (panel == null || panel.clipping != UIDrawCall.Clipping.TextureMask || !(panel.clipTexture is Texture2D mask))
			{
				return string.Empty;
			}
			Color[] pixels = mask.GetPixels();
			return string.Format(CultureInfo.InvariantCulture, " mask {0:0}%", 100f * pixels.Count(p => p.a > 0f) / Math.Max(1, pixels.Length));
		}

		static string Content(UIWidget widget)
		{
			if (widget is UISprite sprite)
			{
				return sprite.spriteName;
			}
			if (widget is UITexture texture)
			{
				Texture tex = texture.mainTexture;
				return tex == null ? string.Empty : tex.name != string.Empty ? tex.name : tex.width + "x" + tex.height + " texture";
			}
			if (widget is UILabel label)
			{
				return label.text;
			}
			return string.Empty;
		}

		static string Path(Transform t)
		{
			return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
		}

		static Type FindType(string name)
		{
			return typeof(WelreNia.MireVio).Assembly.GetTypes().First(t => t.Name == name);
		}

		// attach TYPE field=value …: a new object with the component and its fields set.
		static void Attach(string[] w, TextWriter output)
		{
			Type type = FindType(w[1]);
			GameObject go = new GameObject(w[1]);
			Component component = go.AddComponent(type);
			foreach (string pair in w.Skip(2))
			{
				int eq = pair.IndexOf('=');
				FieldInfo field = type.GetField(pair.Substring(0, eq), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				field.SetValue(component, Value(field.FieldType, pair.Substring(eq + 1)));
			}
		}

		static object Value(Type type, string text)
		{
			if (typeof(AudioClip).IsAssignableFrom(type))
			{
				return new WWW(System.IO.Path.GetFullPath(text)).GetAudioClip(false);
			}
			if (typeof(Texture).IsAssignableFrom(type))
			{
				return new WWW(System.IO.Path.GetFullPath(text)).texture;
			}
			if (type.IsEnum)
			{
				return Enum.Parse(type, text);
			}
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}

		// inspect TYPE: the public fields of each such component, then the public properties its
		// type declares.
		static void Inspect(string name, TextWriter output)
		{
			Type type = FindType(name);
			foreach (Component component in UnityEngine.Object.FindObjectsOfType(type))
			{
				output.WriteLine(name + " on " + component.gameObject.name);
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					output.WriteLine("  " + field.Name + " = " + Show(field.GetValue(component)));
				}
				foreach (PropertyInfo property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					if (property.CanRead && property.GetIndexParameters().Length == 0)
					{
						output.WriteLine("  " + property.Name + " = " + Show(property.GetValue(component)));
					}
				}
			}
		}

		static string Show(object value)
		{
			if (value is System.Collections.IEnumerable list && !(value is string))
			{
				return "[" + string.Join(", ", list.Cast<object>().Select(Show)) + "]";
			}
			if (value != null && value.GetType().IsSerializable && value.GetType().IsClass && !(value is string) && !(value is UnityEngine.Object))
			{
				return "{" + string.Join(", ", value.GetType().GetFields().Select(f => f.Name + "=" + Show(f.GetValue(value)))) + "}";
			}
			return value == null ? "null" : Convert.ToString(value, CultureInfo.InvariantCulture);
		}
	}
}
