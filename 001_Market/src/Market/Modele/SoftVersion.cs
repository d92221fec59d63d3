/*
 * Turns free-form version strings into integer arrays and orders them part by part. Parse produces
 * the arrays, the comparison operators walk them with zero padding, and isNewer combines that
 * ordering with the desuet flag of the second record.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Market.Modele
{
    public class SoftVersion
    {
        public int[] version;

        public static SoftVersion Parse(string version)
        {
            if (version == null)
                return SoftVersion.Parse("0");
            // Empty tokens are dropped, so "2.1 (beta)" yields the tokens "2", "1" and "beta".
            string[] v = version.Split(new char[] { '.', ',', ' ', '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
            if (v.Length == 0)
                return SoftVersion.Parse("0");
            SoftVersion ver = new SoftVersion();
            ver.version = new int[v.Length];
            int i = 0;
            foreach (string e in v)
            {
                try
                {
                    // short.Parse limits each part; a token that is not a number or exceeds 32767
                    // is caught and stored as 0, so "beta" above becomes 0.
                    ver.version[i] = short.Parse(e);
                }
                catch
                {
                    ver.version[i] = 0;
                }
                i++;
            }

            // Trailing zeros are removed but one element is always kept, so [2,1,0] becomes [2,1]
            // and "1.0" compares equal to "1".
            while (ver.version.Length > 1 && ver.version[ver.version.Length - 1] == 0)
            { ver.version = ver.version.ToList().GetRange(0, ver.version.Length - 1).ToArray(); }
            return ver;
        }

        public static bool operator >(SoftVersion c1, SoftVersion c2)
        {
            // Differences are taken position by position with absent parts counted as 0; the first
            // nonzero difference decides, and equal versions give false.
            List<int> minus = new List<int>();
            for (int i = 0; i < Math.Max(c1.version.Length, c2.version.Length); i++)
            {
                int n1 = 0;
                int n2 = 0;
                if (i < c1.version.Length)
                    n1 = c1.version[i];
                if (i < c2.version.Length)
                    n2 = c2.version[i];
                minus.Add(n1 - n2);
            }


            foreach (int i in minus)
            {
                if (i > 0)
                    return true;
                if (i < 0)
                    return false;
            }

            return false;
        }

        /// <summary>
        /// Same walk as the &gt; operator with the outcomes swapped, so equal versions give false
        /// here too.
        /// </summary>
        public static bool operator <(SoftVersion c1, SoftVersion c2)
        {
            List<int> minus = new List<int>();
            for (int i = 0; i < Math.Max(c1.version.Length, c2.version.Length); i++)
            {
                int n1 = 0;
                int n2 = 0;
                if (i < c1.version.Length)
                    n1 = c1.version[i];
                if (i < c2.version.Length)
                    n2 = c2.version[i];
                minus.Add(n1 - n2);
            }


            foreach (int i in minus)
            {
                if (i > 0)
                    return false;
                if (i < 0)
                    return true;
            }

            return false;
        }

        public override string ToString()
        {
            return string.Join(".", version);
        }

        /// <summary>
        /// True only when ver is strictly greater than version and version is not marked desuet.
        /// </summary>
        public static bool isNewer(Connexion.xmlversion ver, Connexion.xmlversion version)
        {
            SoftVersion newVersion = Parse(ver.numero);
            SoftVersion oldVersion = Parse(version.numero);
            return (newVersion > oldVersion) && (!version.desuet);
        }
    }
}
