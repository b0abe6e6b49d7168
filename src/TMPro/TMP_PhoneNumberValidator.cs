/*
 * Formats digits typed into a TextMeshPro input field as a phone number shaped like (ddd)
 * ddd-dddd. Non-digits are rejected by returning (char)0, and punctuation is inserted according to
 * the current text length.
 */
using UnityEngine;
using System;


namespace TMPro
{
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            if (ch < '0' || ch > '9') return (char)0;

            int count = text.Length;

            // Only the case where i equals the current length appends, adding the punctuation due
            // at that spot; every case sets pos, so pos ends as the last case's value. For
            // example, "" with 5 gives "(5" and pos 2, and "(555" gives "(555) 5" and pos 7.
            for (int i = 0; i < count + 1; i++)
            {
                switch (i)
                {
                    case 0: if (i == count) text += "(" + ch; pos = 2; break;
                    case 1: if (i == count) text += ch; pos = 2; break;
                    case 2: if (i == count) text += ch; pos = 3;  break;
                    case 3: if (i == count) text += ch + ") "; pos = 6; break;
                    case 4: if (i == count) text += ") " + ch; pos = 7; break;
                    case 5: if (i == count) text += " " + ch; pos = 7; break;
                    case 6: if (i == count) text += ch; pos = 7; break;
                    case 7: if (i == count) text += ch; pos = 8; break;
                    case 8: if (i == count) text += ch + "-"; pos = 10; break;
                    case 9: if (i == count) text += "-" + ch; pos = 11; break;
                    case 10: if (i == count) text += ch; pos = 11; break;
                    case 11: if (i == count) text += ch; pos = 12; break;
                    case 12: if (i == count) text += ch; pos = 13; break;
                    // Past 14 characters no case appends, yet the digit is still returned.
                    case 13: if (i == count) text += ch; pos = 14; break;
                }
            }

            return ch;
        }
    }
}
