/*
 * Serializable pair of a one-character string and the kerning value applied before that character.
 */
using System;
using UnityEngine;

/// <summary>
/// 每个字符前方，不同的字距数值设置
/// </summary>
[Serializable]
public class PerCharacterKerning
{
    public PerCharacterKerning(string character, float kerning)
    {
        First = character;
        Second = kerning;
    }

    public PerCharacterKerning(char character, float kerning)
    {
        First = string.Empty + character;
        Second = kerning;
    }

    public char GetChar()
    {
        // Throws IndexOutOfRangeException when First is empty, which is the field's default value.
        return First[0];
    }

    public float GetKerningValue()
    {
        return Second;
    }

    public float Second;

    public string First = string.Empty;
}
