using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Player
{
	/// <summary>
	/// Converts a command's text to a field's or parameter's type: text, numbers, bool, enums, Vector2/3 and
	/// Color as "x,y,z", a GameObject or component by its path, null, an array or list with ';' between its elements
	/// (each read as one value), "new" for a new instance of a [Serializable] class (as the serializer makes one), a
	/// TextAsset from a file under the data folder by its relative path, an AnimationCurve as its keys ("time,value"
	/// with ';' between them), a Mesh named as a built-in mesh (Cube, Sphere...) that mesh, another asset (AnimationClip,
	/// Texture2D, Material, AudioClip, Sprite...) by its Resources name, a blank one of that name where Resources holds none. Text
	/// writes a value back in that form.
	/// </summary>
	internal static class ValueText
	{
		internal static bool TryConvert(string text, Type type, out object value, out string error)
		{
			value = null;
			error = null;
			CultureInfo inv = CultureInfo.InvariantCulture;
			try
			{
				if (text == "null" && !type.IsValueType)
				{
					return true;
				}
				if (type == typeof(string) || type == typeof(object))
				{
					value = text;
					return true;
				}
				if (type.IsEnum)
				{
					value = Enum.Parse(type, text, true);
					return true;
				}
				if (type == typeof(bool))
				{
					value = bool.Parse(text);
					return true;
				}
				if (type.IsPrimitive || type == typeof(decimal))
				{
					value = Convert.ChangeType(double.Parse(text, inv), type, inv);
					if (type != typeof(float) && type != typeof(double) && type != typeof(decimal))
					{
						value = Convert.ChangeType(long.Parse(text, inv), type, inv);
					}
					return true;
				}
				// A LayerMask as the scene holds it: its bit mask.
				if (type == typeof(LayerMask))
				{
					value = (LayerMask)int.Parse(text, inv);
					return true;
				}
				if (type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Color))
				{
					string[] parts = text.Split(',');
					float[] n = new float[4];
					n[3] = 1f;
					for (int i = 0; i < parts.Length && i < 4; i++)
					{
						n[i] = float.Parse(parts[i].Trim(), inv);
					}
					if (type == typeof(Vector2))
					{
						value = new Vector2(n[0], n[1]);
					}
					else if (type == typeof(Vector3))
					{
						value = new Vector3(n[0], n[1], n[2]);
					}
					else
					{
						value = new Color(n[0], n[1], n[2], n[3]);
					}
					return true;
				}
				if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)))
				{
					Type element = MemberPath.ElementType(type);
					string[] parts = text.Length == 0 ? new string[0] : text.Split(';');
					IList list = type.IsArray ? Array.CreateInstance(element, parts.Length) : (IList)Activator.CreateInstance(type);
					for (int i = 0; i < parts.Length; i++)
					{
						object item;
						if (!TryConvert(parts[i].Trim(), element, out item, out error))
						{
							return false;
						}
						if (type.IsArray)
						{
							list[i] = item;
						}
						else
						{
							list.Add(item);
						}
					}
					value = list;
					return true;
				}
				if (text == "new" && !type.IsValueType && !typeof(UnityEngine.Object).IsAssignableFrom(type))
				{
					value = Instantiator.SerializedValue(null, type, 0);
					error = value == null ? type.Name + " is not a serializable class" : null;
					return value != null;
				}
				// A curve as the editor holds it: its keys, "time,value" each, with ';' between them.
				if (type == typeof(AnimationCurve) && TryConvert(text, typeof(Vector2[]), out value, out error))
				{
					AnimationCurve curve = new AnimationCurve();
					foreach (Vector2 key in (Vector2[])value)
					{
						curve.AddKey(key.x, key.y);
					}
					value = curve;
					return true;
				}
				// A mesh named as one of the engine's built-in meshes is that mesh.
				PrimitiveType shape;
				if (type == typeof(Mesh) && Enum.TryParse(text, out shape) && Enum.IsDefined(typeof(PrimitiveType), shape))
				{
					value = Primitives.MeshOf(shape);
					return true;
				}
				if (type == typeof(TextAsset))
				{
					value = FirstScene.Text(Application.DataFolder, text);
					error = value == null ? "no file " + text + " under " + Application.DataFolder : null;
					return value != null;
				}
				if (typeof(UnityEngine.Object).IsAssignableFrom(type) && type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))
				{
					value = Resources.Load(text, type) ?? Blank(type, text);
					return true;
				}
				if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
				{
					GameObject go = ScenePath.Find(text);
					if (go == null)
					{
						error = "no GameObject " + text;
						return false;
					}
					value = type == typeof(GameObject) ? (object)go : go.GetComponent(type);
					if (value == null)
					{
						error = text + " has no " + type.Name;
						return false;
					}
					return true;
				}
			}
			catch (FormatException)
			{
			}
			catch (OverflowException)
			{
			}
			catch (ArgumentException)
			{
			}
			catch (InvalidCastException)
			{
			}
			catch (MissingMethodException)
			{
			}
			error = "cannot read '" + text + "' as " + type.Name;
			return false;
		}

		/// <summary>A blank asset of the type, named as its Resources path ends (a texture a 2D one, a sound or an animation clip a second long); a shader is the one of that whole name.</summary>
		private static UnityEngine.Object Blank(Type type, string name)
		{
			UnityEngine.Object asset;
			if (type == typeof(Texture2D) || type == typeof(Texture))
			{
				asset = new Texture2D(2, 2);
			}
			else if (type == typeof(Material))
			{
				asset = new Material((Shader)null);
			}
			else if (type == typeof(AudioClip))
			{
				asset = AudioClip.Create(name, 44100, 1, 44100, false, false);
			}
			else if (type == typeof(Shader))
			{
				return Shader.Find(name);
			}
			else if (type == typeof(AnimationClip))
			{
				// A second with no curves, as the blank sound is a second of silence.
				asset = new AnimationClip().Range(0, 60);
			}
			else if (type == typeof(RenderTexture))
			{
				// The size and depth the editor gives a new render texture asset.
				asset = new RenderTexture(256, 256, 24);
			}
			else if (type == typeof(Sprite))
			{
				asset = Sprite.Create(new Texture2D(2, 2), new Rect(0f, 0f, 2f, 2f), new Vector2(0.5f, 0.5f));
			}
			else
			{
				asset = (UnityEngine.Object)Activator.CreateInstance(type, true);
			}
			asset.name = name.Substring(name.LastIndexOf('/') + 1);
			return asset;
		}

		/// <summary>The value as text in the form TryConvert reads: a GameObject or component by its path, another engine object by its name, an array's or list's elements with ';' between them.</summary>
		internal static string Text(object value)
		{
			CultureInfo inv = CultureInfo.InvariantCulture;
			UnityEngine.Object o = value as UnityEngine.Object;
			if (value == null || ((object)o != null && !o))
			{
				return "null";
			}
			if ((object)o != null)
			{
				Component c = o as Component;
				GameObject go = c != null ? c.gameObject : o as GameObject;
				return go != null ? ScenePath.Of(go) : o.name;
			}
			if (value is string)
			{
				return (string)value;
			}
			if (value is bool)
			{
				return (bool)value ? "true" : "false";
			}
			if (value is Vector2)
			{
				Vector2 v = (Vector2)value;
				return string.Format(inv, "{0},{1}", v.x, v.y);
			}
			if (value is Vector3)
			{
				Vector3 v = (Vector3)value;
				return string.Format(inv, "{0},{1},{2}", v.x, v.y, v.z);
			}
			if (value is Color)
			{
				Color v = (Color)value;
				return string.Format(inv, "{0},{1},{2},{3}", v.r, v.g, v.b, v.a);
			}
			IList list = value as IList;
			if (list != null)
			{
				List<string> items = new List<string>();
				foreach (object item in list)
				{
					items.Add(Text(item));
				}
				return string.Join(";", items);
			}
			IFormattable formattable = value as IFormattable;
			return formattable != null ? formattable.ToString(null, inv) : value.ToString();
		}
	}
}
