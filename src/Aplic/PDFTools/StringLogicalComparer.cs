/*
 * Orders two strings naturally: letters compare without case, and runs of digits compare by
 * numeric value. A leading symbol sorts before a leading letter or digit. At later positions,
 * digits sort before other characters, and non-letters sort before letters. Compare walks both
 * strings with one position each. When both positions hold digits it calls CompareNum, which uses
 * ScanNumEnd to find each digit run and its first significant digit, then moves both positions to
 * the last digit of their runs.
 */
namespace DRANELIX.Aplic.PDFTools
{
    using System;

    /// <summary>
    /// Contem os métodos para comparação
    /// </summary>
    public class StringLogicalComparer
    {

        /// <summary>Logical string comparer, based on shlwapi.dll StrCmpLogicalW method(function).
        /// <para/>Shlwapi.dll StrCmpLogicalW function: http://msdn.microsoft.com/en-us/library/bb759947(v=VS.85).aspx
        /// <para/>According to above article: StrCmpLogicalW may change between different releases of Microsoft software.
        /// </summary>
        /// <remarks>
        /// This function receives two strings and calculates its "logical order" with respect to each other. This means that number 2 comes before 10, which is not the case when using standard on char value.
        /// </remarks>
        /// <param name="s1"></param>
        /// <param name="s2"></param>
        /// <returns></returns>
        public static int Compare(string s1, string s2)
        {
            // Null sorts before any string and two nulls are equal; empty strings are ranked the
            // same way next, so both strings have at least one character after these checks.
            if (s1 == null && s2 == null)
            {
                return 0;
            }

            if (s1 == null)
            {
                return -1;
            }

            if (s2 == null)
            {
                return 1;
            }

            if (s1.Equals(string.Empty) && s2.Equals(string.Empty))
            {
                return 0;
            }

            if (s1.Equals(string.Empty))
            {
                return -1;
            }

            if (s2.Equals(string.Empty))
            {
                return 1;
            }

            // Only the first character is checked here, so "_a" sorts before "a"; past this point
            // both first characters are symbols, or both are letters or digits.
            bool isS1Symb = !Char.IsLetterOrDigit(s1, 0);
            bool isS2Symb = !Char.IsLetterOrDigit(s2, 0);

            //check if Symbol or Letter/Digit
            if (!isS1Symb && isS2Symb)
            {
                return 1;
            }

            if (isS1Symb == true && isS2Symb == false)
            {
                return -1;
            }

            int pos1 = 0;
            int pos2 = 0;
            int result = 0;

            do
            {
                bool isS1Dig = Char.IsDigit(s1, pos1);
                bool isS2Dig = Char.IsDigit(s2, pos2);

                if (!isS1Dig && !isS2Dig)
                {
                    bool isS1Let = Char.IsLetter(s1, pos1);
                    bool isS2Let = Char.IsLetter(s2, pos2);

                    // Two letters compare without case, so "a" equals "A"; two non-letters compare
                    // by raw char value; a non-letter sorts before a letter.
                    if ((isS1Let && isS2Let) || (!isS1Let && !isS2Let))
                    {
                        if (isS1Let && isS2Let)
                        {
                            result = Char.ToLower(s1[pos1]).CompareTo(Char.ToLower(s2[pos2]));
                        }
                        else
                        {
                            result = s1[pos1].CompareTo(s2[pos2]);
                        }

                        if (result != 0)
                        {
                            return result;
                        }
                    } 
                    else if (!isS1Let && isS2Let)
                    {
                            return -1;
                    }
                    else if (isS1Let && !isS2Let)
                    {
                        return 1;
                    }
                }
                else if (isS1Dig && isS2Dig)
                {
                    // CompareNum leaves pos1 and pos2 on the last digit of each run, which can
                    // differ, as in "a007b" against "a7b", so the increments below step past both
                    // numbers.
                    result = CompareNum(s1, ref pos1, s2, ref pos2);

                    if (result != 0)
                    {
                        return result;
                    }
                }
                else if (isS1Dig)
                {
                    // A digit sorts before any non-digit at the same position, e.g. "a1" before
                    // "ab".
                    return -1;
                } 
                else if (isS2Dig)
                {
                    return 1;
                }

                pos1++;
                pos2++;

                // Equal up to the end of both strings means equal; if only s1 ended, it is the
                // shorter one and sorts first, e.g. "ab" before "abc". Leaving the loop means s2
                // ended first, so s1 sorts after.
                if ((pos1 >= s1.Length) && (pos2 >= s2.Length))
                {
                    return 0;
                }
                else if (pos1 >= s1.Length)
                {
                    return -1;
                }          
            }
            while (pos2 < s2.Length);

            return 1;
        }

        /// <summary>
        /// Fewer significant digits means a smaller number; equal counts compare digit by digit.
        /// Runs equal in value tie-break on total length, with more leading zeros first. For
        /// example, "007" against "7" has equal digits but lengths 3 and 1, so it returns -1.
        /// </summary>
        private static int CompareNum(string s1, ref int i1, string s2, ref int i2)
        {
            int nzStart1 = i1;
            int nzStart2 = i2; // nz = non zero
            int end1 = i1;
            int end2 = i2;

            ScanNumEnd(s1, i1, ref end1, ref nzStart1);
            ScanNumEnd(s2, i2, ref end2, ref nzStart2);

            int start1 = i1;
            i1 = end1 - 1;
            int start2 = i2;
            i2 = end2 - 1;

            int nzLength1 = end1 - nzStart1;
            int nzLength2 = end2 - nzStart2;

            // Example "2" against "10": significant lengths 1 and 2 give -1 without reading the
            // digits.
            if (nzLength1 < nzLength2)
            {
                return -1;
            }

            if (nzLength1 > nzLength2)
            {
                return 1;
            }           

            int j1 = nzStart1;
            int j2 = nzStart2;

            while (j1 <= i1)
            {
                int result = s1[j1].CompareTo(s2[j2]);

                if (result != 0)
                {
                    return result;
                }

                j1++;
                j2++;
            }

            int fullLength1 = end1 - start1;
            int fullLength2 = end2 - start2;

            if (fullLength1 == fullLength2)
            {
                return 0;
            }

            if (fullLength1 > fullLength2)
            {
                return -1;
            }
            else
            {
                return 1;
            }
        }

        /// <summary>
        /// Sets end just past the digit run at start, and nzStart at its first non-zero digit, or
        /// at end if all are zeros: "a0012b" from 1 gives nzStart 3, end 5. The length check stops
        /// Char.IsDigit reading past the string.
        /// </summary>
        private static void ScanNumEnd(string s, int start, ref int end, ref int nzStart)
        {
            nzStart = start;
            end = start;

            bool countZeros = true;

            while (Char.IsDigit(s, end))
            {
                if (countZeros && s[end].Equals('0'))
                {
                    nzStart++;
                }
                else countZeros = false;

                end++;

                if (end >= s.Length)
                {
                    return;
                }
            }
        }      
       
    }
}
