/*
 * Turns JSON text into a tree of nodes by recursive descent, with every helper moving one shared
 * ref index. Objects keep their members by key; strings, numbers, true and false keep their text,
 * and null keeps a null value. Parse reads one value, then skips space and rejects whatever is
 * left. ParseValue picks a case by the first character and uses ParseString, Expect and SkipSpace.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace SimpleJSON
{
	// A parsed JSON value: an object's members by key, or the text of a string, number or literal.
	public class JSONNode
	{
		private string m_Value;
		private Dictionary<string, JSONNode> m_Members;

		/// <summary>
		/// Gives null for a missing key and for any node without members, such as a string or
		/// number node.
		/// </summary>
		public JSONNode this[string aKey]
		{
			get
			{
				JSONNode node = null;
				if (m_Members != null)
				{
					m_Members.TryGetValue(aKey, out node);
				}
				return node;
			}
		}

		public static implicit operator string(JSONNode aNode)
		{
			// A null node gives null, so reading a missing key as a string gives null; an object
			// node also gives null, since only value nodes set m_Value.
			return ReferenceEquals(aNode, null) ? null : aNode.m_Value;
		}

		public static JSONNode Parse(string aJSON)
		{
			if (aJSON == null)
			{
				return null;
			}
			int i = 0;
			JSONNode node = ParseValue(aJSON, ref i);
			SkipSpace(aJSON, ref i);
			// Text after the value throws with its position: "{} x" reports 'x' at 3.
			if (i < aJSON.Length)
			{
				throw new FormatException("JSON: unexpected '" + aJSON[i] + "' at " + i);
			}
			return node;
		}

		private static JSONNode ParseValue(string s, ref int i)
		{
			SkipSpace(s, ref i);
			JSONNode node = new JSONNode();
			if (i >= s.Length)
			{
				throw new FormatException("JSON: unexpected end");
			}
			if (s[i] == '{' || s[i] == '[')
			{
				bool isObject = s[i] == '{';
				char end = isObject ? '}' : ']';
				node.m_Members = isObject ? new Dictionary<string, JSONNode>() : null;
				i++;
				SkipSpace(s, ref i);
				while (i < s.Length && s[i] != end)
				{
					string key = null;
					if (isObject)
					{
						SkipSpace(s, ref i);
						key = ParseString(s, ref i);
						SkipSpace(s, ref i);
						Expect(s, ref i, ':');
					}
					JSONNode member = ParseValue(s, ref i);
					if (isObject)
					{
						// A repeated key keeps the last value.
						node.m_Members[key] = member;
					}
					SkipSpace(s, ref i);
					// After each member comes a comma or the closing bracket; a comma just before
					// the end, as in {"a":1,}, passes, because the loop then stops at '}'.
					if (i < s.Length && s[i] == ',')
					{
						i++;
					}
					else if (i >= s.Length || s[i] != end)
					{
						throw new FormatException("JSON: ',' or '" + end + "' expected at " + i);
					}
				}
				Expect(s, ref i, end);
			}
			else if (s[i] == '"')
			{
				node.m_Value = ParseString(s, ref i);
			}
			else
			{
				int start = i;
				// A bare value runs to a comma, closing bracket or whitespace: "12}" gives "12".
				while (i < s.Length && ",}] \t\r\n".IndexOf(s[i]) < 0)
				{
					i++;
				}
				string literal = s.Substring(start, i - start);
				// Only true, false, null and invariant-culture numbers pass; "True" throws.
				if (literal != "true" && literal != "false" && literal != "null"
					&& !double.TryParse(literal, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
				{
					throw new FormatException("JSON: unexpected '" + literal + "' at " + start);
				}
				node.m_Value = literal == "null" ? null : literal;
			}
			return node;
		}

		private static string ParseString(string s, ref int i)
		{
			Expect(s, ref i, '"');
			StringBuilder text = new StringBuilder();
			while (i < s.Length && s[i] != '"')
			{
				char c = s[i++];
				if (c == '\\' && i < s.Length)
				{
					c = s[i++];
					switch (c)
					{
						case 'b': c = '\b'; break;
						case 'f': c = '\f'; break;
						case 'n': c = '\n'; break;
						case 'r': c = '\r'; break;
						case 't': c = '\t'; break;
						case 'u':
							c = (char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber);
							i += 4;
							break;
					}
				}
				text.Append(c);
			}
			// A string with no closing quote throws here.
			Expect(s, ref i, '"');
			return text.ToString();
		}

		private static void Expect(string s, ref int i, char c)
		{
			if (i >= s.Length || s[i] != c)
			{
				throw new FormatException("JSON: '" + c + "' expected at " + i);
			}
			i++;
		}

		private static void SkipSpace(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i]))
			{
				i++;
			}
		}
	}
}
