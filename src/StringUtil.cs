/*
 * Text helpers for bracketed, semicolon-separated expressions: whitespace stripping, extraction of
 * the first balanced bracket block, and splitting at top-level semicolons. Each helper makes one
 * pass over the characters, and the bracket helpers count open brackets to track nesting depth.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public class StringUtil
{
    public StringUtil()
    {
    }

    public static string RemoveAllWhite(string _str)
    {
        if (_str == null) {
            return null;
        }
        StringBuilder lResult = new StringBuilder(_str.Length);
        foreach (char c in _str) {
            // Only space, tab and newline are dropped, so '\r' and other whitespace survive.
            if (c != ' ' && c != '\t' && c != '\n') {
                lResult.Append(c.ToString());
            }
        }
        return lResult.ToString();
    }

    /// <summary>
    /// Splits around the first '(' and the ')' that closes it. "f(a(b))c" gives "f", "a(b)" and
    /// "c". Returns false and leaves the refs untouched when there is no '(', and returns false
    /// when it is never closed.
    /// </summary>
    public static bool FindBracketBloc(ref string _before, ref string _inside, ref string _after, string _str)
    {
        int lIndex = _str.IndexOf('(');
        if (lIndex == -1) {
            return false;
        }

        _before = _str.Substring(0, lIndex);
        lIndex++;

        StringBuilder lStrTmp = new StringBuilder();
        int lOpen = 1;
        for (; lIndex < _str.Length; ++lIndex) {
            if (_str[lIndex] == '(') {
                lOpen++;
            }
            if (_str[lIndex] == ')') {
                lOpen--;
                if (lOpen == 0) {
                    break;
                }
            }
            // Nested brackets are copied into the inside text, but the closing bracket that brings
            // the depth to zero is not, because the loop breaks first.
            lStrTmp.Append(_str[lIndex].ToString());
        }
        // On an unclosed bracket, _before has already been overwritten even though the method
        // returns false.
        if (lOpen != 0) {
            return false;
        }
        // Steps past the closing ')' so that _after starts on the character after it.
        lIndex++;

        _inside = lStrTmp.ToString();
        _after = _str.Substring(lIndex);
        return true;
    }

    /// <summary>
    /// Splits on ';' only at depth zero, so "a;f(b;c);d" gives "a", "f(b;c)" and "d". An empty
    /// string gives one empty entry, and a trailing ';' adds an empty last entry.
    /// </summary>
    public static List<string> FindParam(string _str)
    {
        List<string> lRes = new List<string>();
        string lParam;
        int lOpen = 0;

        int last_index = 0;
        for (int i = 0; i < _str.Length; ++i) {
            if (_str[i] == '(') {
                lOpen++;
            }
            if (_str[i] == ')') {
                // A stray ')' drives the depth negative, so in "a);b" the later ';' is not split.
                lOpen--;
            }
            if (_str[i] == ';' && lOpen == 0) {
                lParam = _str.Substring(last_index, i - last_index);
                lRes.Add(lParam);
                last_index = i + 1;
            }
        }
        // The text after the last top-level ';' is always added, and it is the whole string when
        // no split happened.
        lParam = _str.Substring(last_index, _str.Length - last_index);
        lRes.Add(lParam);
        return lRes;
    }
}
