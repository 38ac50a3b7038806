/*
 * Provides a code snippet menu entry whose text is its key and whose snippet is a stub
 * implementation of the concatenated task interface: Predecessors and Successors methods that each
 * return null with a placeholder comment for project code.
 */
using System.Text;

namespace CYVIVEX.MRO.CodeSnippet
{
    class ConcatenatedTaskCodeSnippetMenuItem : MROCodeSnippetMenuItem
    {
        public ConcatenatedTaskCodeSnippetMenuItem(string key)
            : base(key)
        {
            Text = key;
            Image = CYVIVEX.Interface.Module.MRO.Properties.Resources.VSProject_CSCodefile;
        }

        public override string GetCodeSnippet()
        {
            var builder = new StringBuilder();

            builder.AppendLine("public virtual System.Collections.Generic.IEnumerable<CYVIVEX.MRO.IConcatenatedTask> Predecessors()");
            builder.AppendLine("{");
            builder.AppendLine("	return null; // please insert your project/customer specific code/implementation here");
            builder.AppendLine("}");
            // The blank line separates the two generated methods, and the second method ends
            // without a trailing blank line.
            builder.AppendLine("");

            builder.AppendLine("public virtual System.Collections.Generic.IEnumerable<CYVIVEX.MRO.IConcatenatedTask> Successors()");
            builder.AppendLine("{");
            builder.AppendLine("	return null;  // please insert your project/customer specific code/implementation here");
            builder.AppendLine("}");

            return builder.ToString();
        }
    }
}
