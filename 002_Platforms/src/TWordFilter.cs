/*
 * The word filter of the discussion area's usernames and chat. parseString reads the word list
 * (one word a line, from the wordsStars text asset); cleanString returns its input unchanged but
 * for each listed word, matched whole and in any case, which is masked with as many stars as it
 * has letters. Anything else, commands such as "/c AppVer" included, passes through as typed.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

public class TWordFilter
{
    List<string> words = new List<string>();
    Regex wordPattern;

    public void parseString(string wordListText)
    {
        foreach (string line in wordListText.Split('\n'))
        {
            string word = line.Trim();

            if (word != "" && !words.Contains(word.ToLowerInvariant()))
            {
                words.Add(word.ToLowerInvariant());
            }
        }

        List<string> escaped = words.ConvertAll(w => Regex.Escape(w));
        wordPattern = new Regex(@"\b(" + string.Join("|", escaped) + @")\b", RegexOptions.IgnoreCase);
    }

    public string cleanString(string input)
    {
        if (wordPattern == null || words.Count == 0)
        {
            return input;
        }

        return wordPattern.Replace(input, m => new string('*', m.Length));
    }
}
