/*
 * Holds the regex fragments that Censor concatenates. Badwords are tried alone and after each
 * Pretex entry, so every pair must still form a valid pattern once joined.
 */
using System.Collections.Generic;

namespace Common.Utils.Censure
{
    public static class CensorDictionary
    {
        /// <summary>
        /// Prefix fragments placed in front of a bad word. Each letter is a class of Cyrillic,
        /// Latin and digit lookalikes, and " ?" allows one optional space between letters.
        /// Lookaheads such as (?=[еёe]) only check the letter that must open the following bad
        /// word. They do not consume it, so the bad-word pattern still matches that letter itself.
        /// </summary>
        public static readonly List<string> Pretex = new List<string>
        {
            "[уyоoаa] ?(?=[еёeхx])",
            "[вvbсc] ?(?=[хпбмгжxpmgj])",
            "[вvbсc] ?[ъь] ?(?=[еёe])",
            "ё ?(?=[бb6])",
            "[вvb] ?[ыi] ?",
            "[зz3] ?[аa] ?",
            "[нnh] ?[аaеeиi] ?",
            "[вvb]?[сc]?(?=[хпбмгжxpmgj])",
            "[оo] ?[тtбb6] ?(?=[хпбмгжxpmgj])",
            "[оo] ?[тtбb6] ?[ъь] ?(?=[еёe])",
            "[иiвvb] ?[зz3] ?(?=[хпбмгжxpmgj])",
            "[иiвvb] ?[зz3] ?[ъь] ?(?=[еёe])",
            "[иi] ?[сc] ?(?=[хпбмгжxpmgj])",
            "[пpдdg] ?[оo] ?(?> [бb6] ?(?=[хпбмгжxpmgj])|[бb6] ?[ъь] ?(?=[еёe])|[зz3] ?[аa] ?)?",
            "[пp] ?[рr] ?[оoиi] ?",
            "[зz3] ?[лl] ?[оo] ?",
            "[нnh] ?[аa] ?[дdg] ?(?=[хпбмгжxpmgj])",
            "[нnh] ?[аa] ?[дdg] ?[ъь] ?(?=[еёe])",
            "[пp] ?[оoаa] ?[дdg] ?(?=[хпбмгжxpmgj])",
            "[пp] ?[оoаa] ?[дdg] ?[ъь] ?(?=[еёe])",
            "[рr] ?[аa] ?[зz3сc] ?(?=[хпбмгжxpmgj])",
            "[рr] ?[аa] ?[зz3сc] ?[ъь] ?(?=[еёe])",
            "[вvb] ?[оo] ?[зz3сc] ?(?=[хпбмгжxpmgj])",
            "[вvb] ?[оo] ?[зz3сc] ?[ъь] ?(?=[еёe])",
            "[нnh] ?[еe] ?[дdg] ?[оo] ?",
            "[пp] ?[еe] ?[рr] ?[еe] ?",
            "[oо] ?[дdg] ?[нnh] ?[оo] ?",
            "[кk] ?[oо] ?[нnh] ?[оo] ?",
            "[мm] ?[уy] ?[дdg] ?[oоaа] ?",
            "[oо] ?[сc] ?[тt] ?[оo] ?",
            "[дdg] ?[уy] ?[рpr] ?[оoаa] ?",
            "[хx] ?[уy] ?[дdg] ?[оoаa] ?",
            "[мm] ?[нnh] ?[оo] ?[гg] ?[оo] ?",
            "[мm] ?[оo] ?[рpr] ?[дdg] ?[оoаa] ?",
            "[мm] ?[оo] ?[зz3] ?[гg] ?[оoаa] ?",
            "[дdg] ?[оo] ?[лl] ?[бb6] ?[оoаa] ?",
            "[оo] ?[сc] ?[тt] ?[рpr] ?[оo] ?"
        };

        /// <summary>
        /// Bad-word patterns, each tested at the start of the input both alone and after every
        /// prefix. They use the same lookalike classes and optional spaces. Trailing lookaheads
        /// require a following vowel or other context without consuming it. [^р] demands one
        /// character other than р in front. The entry wrapped in ^ and $ matches only when the
        /// whole input is exactly those two letters.
        /// </summary>
        public static readonly List<string> Badwords = new List<string>
        {
            "[hхx] ?[уyu] ?[ийiеeёяюju]",
            "[пp] ?[иieеё] ?[зz3] ?[дd](?= ?[аеиоуыэюяёaeioyu])",
            "[eеё] ?[бb6] ?(?=[уyиi] |[ыиiоoaаеeёуy] ?[^аеиоуыэюяёaeioyu\\x20\\d]|[лl](?:[оoаaыиiя]|ya)|[нn] ?[уy]|[кk] ?[аa]|[сc] ?[тt])",
            "[eеё] ?[бb6]",
            "^ёб$",
            "[бb6] ?[лl] ?(?:я|ya)(?: | ?[тдtd])",
            "[пp] ?[иieе] ?[дdg] ?[eеaаoо] ?[rpр]",
            "[мm] ?[уy] ?[дdg] ?[аa]",
            "[zж] ?h? ?[оo] ?[pп] ?[aаyуыiеeoо]",
            "[мm] ?[аa] ?[нnh] ?[дdg] ?[aаyуыiеeoо]",
            "[гg] ?[оo] ?[вvb] ?[нnh] ?[оoаaяеeyу]",
            "f ?u ?[cс] ?k",
            "л ?[оo] ?[хx]",
            "[^р] ?[scс] ?[yуu] ?[kк] ?[aаiи]",
            "[scс] ?[yуu] ?[4ч] ?[кk]",
            "[хxh] ?[еe] ?[рpr]( ?[нnh] ?(я|ya)| )",
            "[зz3] ?[аa] ?[лl] ?[уy] ?[пp] ?[аa]"
        };
    }
}
