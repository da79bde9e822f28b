// Stand-in for the game kit's PapyrusCompiler.exe, which can't be had here: written from the calls
// of TALLALIA's CompilerService. It takes "<script> -i=<folder>[;<folder>...] -o=<folder>
// -f=<flags file>", checks only that the script's blocks close, and writes a placeholder .pex.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace PapyrusCompiler
{
    internal static class Program
    {
        // Each block: the pattern of its opening line and its End word.
        private static readonly Tuple<string, Regex, string>[] Blocks =
        {
            Block("If", @"^if\b", "EndIf"),
            Block("While", @"^while\b", "EndWhile"),
            Block("Function", @"^(\w+(\[\])?\s+)?function\s+\w+\s*\((?!.*\bnative\b)", "EndFunction"),
            Block("Event", @"^event\s+\w+\s*\(", "EndEvent"),
            Block("State", @"^(auto\s+)?state\s+\w+", "EndState"),
            Block("Property", @"^\w+(\[\])?\s+property\s+\w+(?!.*\bauto(readonly)?\b)", "EndProperty"),
        };

        private static Tuple<string, Regex, string> Block(string opener, string pattern, string end)
        {
            return Tuple.Create(opener, new Regex(pattern, RegexOptions.IgnoreCase), end);
        }

        private static int Main(string[] args)
        {
            string name = args[0];
            string[] inputs = Option(args, "-i=").Split(';');
            string output = Option(args, "-o=");

            string source = inputs.Select(folder => Path.Combine(folder, name + ".psc")).FirstOrDefault(File.Exists);
            if (source == null)
            {
                Console.Error.WriteLine("{0}.psc(0,0): error while attempting to read script {0}: file not found", name);
                return 1;
            }

            List<string> errors = Check(source);
            if (errors.Count > 0)
            {
                errors.ForEach(Console.Error.WriteLine);
                return 1;
            }

            File.WriteAllText(Path.Combine(output, name + ".pex"), "Made by the PapyrusCompiler stand-in from " + source);
            Console.WriteLine("Compilation succeeded: {0}", name);
            return 0;
        }

        private static string Option(string[] args, string prefix)
        {
            return args.Skip(1).Where(a => a.StartsWith(prefix)).Select(a => a.Substring(prefix.Length)).FirstOrDefault() ?? string.Empty;
        }

        /// <summary>
        /// Gives an error for each End that closes no open block, and for each block still open at
        /// the end of the file, with the (row,col) of the word, both counted from 1.
        /// </summary>
        private static List<string> Check(string source)
        {
            var errors = new List<string>();
            var open = new Stack<Tuple<Tuple<string, Regex, string>, int, int>>();
            string[] lines = File.ReadAllLines(source);

            for (int row = 1; row <= lines.Length; row++)
            {
                string line = lines[row - 1].Split(';')[0];
                string statement = line.Trim();
                int col = line.Length - line.TrimStart().Length + 1;

                var closed = Blocks.FirstOrDefault(b => Regex.IsMatch(statement, @"^" + b.Item3 + @"\b", RegexOptions.IgnoreCase));
                if (closed != null)
                {
                    if (open.Count > 0 && open.Peek().Item1 == closed)
                        open.Pop();
                    else
                        errors.Add(string.Format("{0}({1},{2}): mismatched input '{3}' expecting {4}", source, row, col, statement.Split()[0], closed.Item1));
                    continue;
                }

                var opened = Blocks.FirstOrDefault(b => b.Item2.IsMatch(statement));
                if (opened != null)
                    open.Push(Tuple.Create(opened, row, col));
            }

            foreach (var block in open.Reverse())
                errors.Add(string.Format("{0}({1},{2}): mismatched input '<EOF>' expecting {3}", source, block.Item2, block.Item3, block.Item1.Item3));
            return errors;
        }
    }
}
