/*
 * Checks whether a string starts with any obscene pattern from CensorDictionary. It tries each bad
 * word alone, then behind each prefix, and returns true at the first match.
 */
using System.Text.RegularExpressions;
using Common.Utils.Censure;

namespace Common.Utils.Censure
{
    public static class Censor
    {
        public static bool ContainsObsceneLanguage(string str)
        {
            foreach (var badword in CensorDictionary.Badwords)
            {
                // The ^ anchor means only text at the very start of str can match, and a new Regex
                // is built for every pattern.
                if (new Regex(string.Format("^{0}", badword), RegexOptions.IgnoreCase).IsMatch(str))
                {
                    return true;
                }
                foreach (var pretex in CensorDictionary.Pretex)
                {
                    if (new Regex(string.Format("^{0}{1}", pretex, badword), RegexOptions.IgnoreCase).IsMatch(str))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
