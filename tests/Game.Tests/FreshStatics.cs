using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

/// <summary>
/// The static fields of the game's code (src) and of the plug-ins as a new program run has them: the first call keeps
/// them, each later call puts them back (lists, dictionaries and arrays get their first contents again), so a test's
/// singletons, tutorial steps, event handlers and caches do not reach the next test.
/// </summary>
static class FreshStatics
{
	static List<(FieldInfo field, object value, object contents)> saved;

	public static void Restore()
	{
		if (saved == null)
		{
			saved = new List<(FieldInfo, object, object)>();
			foreach (FieldInfo field in Fields())
			{
				object value = field.GetValue(null);
				saved.Add((field, value, Copy(value)));
			}
			return;
		}
		foreach (var (field, value, contents) in saved)
		{
			if (!field.IsInitOnly && !ReferenceEquals(field.GetValue(null), value)) field.SetValue(null, value);
			Refill(value, contents);
		}
	}

	static IEnumerable<FieldInfo> Fields()
	{
		foreach (Assembly assembly in new[] { typeof(GameFlow).Assembly, typeof(IAP).Assembly })
		{
			foreach (Type type in assembly.GetTypes())
			{
				if (type.IsGenericTypeDefinition || type.IsDefined(typeof(CompilerGeneratedAttribute), false)) continue;
				foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!field.IsLiteral) yield return field;
				}
			}
		}
	}

	static object Copy(object value)
	{
		if (value is Array array) return array.Clone();
		if (value is IDictionary dictionary)
		{
			List<DictionaryEntry> entries = new List<DictionaryEntry>();
			foreach (DictionaryEntry entry in dictionary) entries.Add(entry);
			return entries;
		}
		if (value is IList list) return list.Cast<object>().ToList();
		return null;
	}

	static void Refill(object value, object contents)
	{
		if (value is Array array) Array.Copy((Array)contents, array, array.Length);
		else if (value is IDictionary dictionary)
		{
			dictionary.Clear();
			foreach (DictionaryEntry entry in (List<DictionaryEntry>)contents) dictionary[entry.Key] = entry.Value;
		}
		else if (value is IList list)
		{
			list.Clear();
			foreach (object item in (List<object>)contents) list.Add(item);
		}
	}
}
