using System;
using System.Collections.Generic;

namespace OEmbedAuto
{
    /// <summary>
    /// '*' matches zero or more characters and '?' exactly one. Comparison is ordinal and
    /// case-sensitive.
    /// </summary>
    static public class WildcardMatch
    {
        /// <summary>
        /// Whether this string matches the specified wildcard. Remember, "*" matches 0 or
        /// more characrers, whereas "?" matches 1 character.
        /// </summary>
        public static bool EqualsWildcard(this string text, string wildcardString)
        {
            // Cases 2 and 3 end true unless an early return fires.
            bool result = true;
            // Bit value 2 means the pattern has a '*' and 1 means it has a '?'. So 0 is literal, 1
            // is '?' only, 2 is '*' only and 3 is both.
            byte wildcardFlags = 0;
            char[] stringArray;
            char[] patternArray;
            char[] left;
            char[] right;
            int leftIndex = 0;
            int rightIndex = 0;
            int startIndex = 0;
            int endIndex = 0;
            List<char[]> matches = new List<char[]>();
            
            // The null check sits here, so only this overload returns false for null.
            if (text == null || wildcardString == null)
            {
                return false;
            }
            
            stringArray = text.ToCharArray();
            patternArray = wildcardString.ToCharArray();
            
            for (int x = 0; x < patternArray.Length; x++)
            {
                if (patternArray[x] == '*')
                {
                    wildcardFlags += 2;
                    break;
                }
            }

            for (int x = 0; x < patternArray.Length; x++)
            {
                if (patternArray[x] == '?')
                {
                    wildcardFlags += 1;
                    break;
                }
            }
            
            // Without '*' each pattern character consumes exactly one text character: "a?c"
            // matches "abc" but not "abbc".
            if (((wildcardFlags == 0 || wildcardFlags == 1) && (stringArray.Length != patternArray.Length)))
            {
                return false;
            }
            
            switch (wildcardFlags)
            {
                case 0:
                    //no * in the wildcard pattern
                    //then compare char by char
                    result = (text == wildcardString);
                    break;

                case 1:
                    //one or more ? in the wildcard pattern
                    //then compare char by char
                    //first length is tested, in this case lengths must be the same
                    for (int x = 0; x < text.Length; x++)
                    {
                        // No break here. result just stays false for the rest of the loop.
                        if (stringArray[x] != patternArray[x] && patternArray[x] != '?')
                        {
                            result = false;
                        }
                    }
                    break;

                case 2:
                    //First see how many *'s we have at the beginning
                    //match those first then.
                    //Next, See how many *'s we have at the end
                    //match those then.
                    //Next, strip out all stars and create a list of &^ strings
                    //match against those.
                    //if any fail, then return false.

                    //look for *'s at the beginning
                    for (int x = 0; x < patternArray.Length; x++)
                    {
                        // The literal prefix before the first '*' must match the start of the
                        // text. startIndex ends as the prefix length.
                        if (patternArray[x] != '*')
                        {
                            if (x >= stringArray.Length || patternArray[x] != stringArray[x])
                            {
                                return false;//if no star, then just compare
                            }
                        }
                        else
                        {
                            startIndex = x;
                            break;
                        }
                    }

                    //look for *'s at the end
                    for (int y = 0; y < patternArray.Length; y++)
                    {
                        // The literal suffix after the last '*' must match the end of the text.
                        // endIndex counts its characters.
                        if (patternArray[(patternArray.Length - 1) - y] != '*')
                        {
                            if (y >= stringArray.Length || patternArray[(patternArray.Length - 1) - y] != stringArray[stringArray.Length - 1 - y])
                            {
                                return false;
                            }
                        }
                        else
                        {
                            endIndex = y;
                            break;
                        }
                    }

                    // Prefix and suffix must not overlap in the text. For example, "ab*ba" against
                    // "aba" needs 4 characters but has 3.
                    if (stringArray.Length < startIndex + endIndex)
                    {
                        return false;
                    }
                    // left is the text between prefix and suffix, and right is the pattern between
                    // them, both stored reversed. right therefore starts and ends with '*', so
                    // every literal chunk is closed by a star and gets collected. A lone "*" gives
                    // no chunks and matches anything.
                    left = new char[stringArray.Length - startIndex - endIndex];
                    right = new char[patternArray.Length - startIndex - endIndex];

                    for (int x = 0; x < left.Length; x++)
                    {
                        left[x] = stringArray[stringArray.Length - (x + 1) - endIndex];
                    }

                    for (int x = 0; x < right.Length; x++)
                    {
                        right[x] = patternArray[patternArray.Length - (x + 1) - endIndex];
                    }

                    for (int z = 0; z < right.Length; z++)
                    {
                        if (right[z] == '*')
                        {
                            // Adjacent stars produce no empty chunk.
                            if ((z - rightIndex) > 0)
                            {
                                char[] temp = new char[z - rightIndex];
                                for (int y = 0; y < temp.Length; y++)
                                {
                                    temp[y] = right[rightIndex + y];
                                }
                                matches.Add(temp);
                            }
                            rightIndex = z + 1;//set our start of the next match to after this asterisk
                        }
                    }

                    // Chunks are found in order, each as its first occurrence after the previous
                    // one in the reversed text. For example, "a*bc*d" against "axbcyd" gives left
                    // "ycbx" and the chunk "cb", which is found at index 1.
                    for (int z = 0; z < matches.Count; z++)
                    {
                        for (int f = 0; f < matches[z].Length; f++)
                        {
                            // Fail once the rest of the chunk no longer fits in the rest of left.
                            if (((matches[z].Length - 1) - f) > ((left.Length - 1) - leftIndex))
                            {
                                return false;//no chance of it being there if pattern is longer.
                            }

                            if (matches[z][f] != left[leftIndex + f])
                            {
                                // On a mismatch, move the start one character right and restart
                                // the chunk. Earlier chunks are never revisited.
                                leftIndex += 1;//increment to the next char for the left side.
                                f = -1;//start our search through this match over since we found a miss
                            }
                            else
                            {
                                if (f == matches[z].Length - 1)
                                {
                                    leftIndex += matches[z].Length;//increment to the next chunk...
                                }
                            }
                        }
                    }

                    break;

                // Same steps as case 2, except that '?' in the prefix, the suffix or a chunk
                // accepts any single character.
                case 3:
                    //First see how many *'s we have at the beginning
                    //match those first then.
                    for (int x = 0; x < patternArray.Length; x++)
                    {
                        if (patternArray[x] != '*')
                        {
                            if (x >= stringArray.Length || (patternArray[x] != stringArray[x] && patternArray[x] != '?'))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            startIndex = x;
                            break;
                        }
                    }
                    for (int y = 0; y < patternArray.Length; y++)
                    {
                        if (patternArray[(patternArray.Length - 1) - y] != '*')
                        {
                            if (y >= stringArray.Length || (patternArray[(patternArray.Length - 1) - y] != stringArray[stringArray.Length - 1 - y] && patternArray[(patternArray.Length - 1 - y)] != '?'))
                            {
                                return false;
                            }
                        }
                        else
                        {
                            endIndex = y;
                            break;
                        }
                    }
                    if (stringArray.Length < startIndex + endIndex)
                    {
                        return false;
                    }
                    left = new char[stringArray.Length - startIndex - endIndex];
                    right = new char[patternArray.Length - startIndex - endIndex];
                    for (int x = 0; x < left.Length; x++)
                    {
                        left[x] = stringArray[stringArray.Length - (x + 1) - endIndex];
                    }
                    for (int x = 0; x < right.Length; x++)
                    {
                        right[x] = patternArray[patternArray.Length - (x + 1) - endIndex];
                    }


                    for (int z = 0; z < right.Length; z++)
                    {
                        if (right[z] == '*')
                        {
                            if ((z - rightIndex) > 0)
                            {
                                char[] temp = new char[z - rightIndex];
                                for (int y = 0; y < temp.Length; y++)
                                {
                                    temp[y] = right[rightIndex + y];
                                }
                                matches.Add(temp);
                            }
                            rightIndex = z + 1;//set our start of the next match to after this asterisk
                        }
                    }
                    for (int z = 0; z < matches.Count; z++)
                    {
                        for (int f = 0; f < matches[z].Length; f++)
                        {
                            if (((matches[z].Length - 1) - f) > ((left.Length - 1) - leftIndex))
                            {
                                return false;//no chance of it being there if pattern is longer.
                            }

                            if (matches[z][f] != '?' && matches[z][f] != left[leftIndex + f])
                            {
                                leftIndex += 1;//increment to the next char for the left side.
                                f = -1;//start our search through this match over since we found a miss
                            }
                            else
                            {
                                if (f == matches[z].Length - 1)
                                {
                                    leftIndex += matches[z].Length;//increment to the next chunk...
                                }
                            }
                        }
                    }

                    break;
            }

            return result;
        }

        /// <summary>
        /// Whether this string matches the specified wildcard. Remember, "*" matches 0 or
        /// more characrers, whereas "?" matches 1 character.
        /// </summary>
        public static bool EqualsWildcard(this string text, string wildcardString, bool ignoreCase)
        {
            // Both arguments must be non-null here, because ToLower runs before the core
            // overload's null check. ToLower uses the current culture.
            if (ignoreCase)
            {
                return EqualsWildcard(text.ToLower(), wildcardString.ToLower());
            }
            else
            {
                return EqualsWildcard(text, wildcardString);
            }
        }
    }
}
