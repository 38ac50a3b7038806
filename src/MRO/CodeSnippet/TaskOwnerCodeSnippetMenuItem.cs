/*
 * Supplies the menu entry that generates a stub for the task owner interface. The generated code
 * holds three methods separated by blank lines: TaskChildren and TaskOwner return null, and
 * GetTaskOwnerLinkName returns the literal TASK_OWNER, each with a placeholder comment for
 * project-specific code.
 */
using System.Text;

namespace CYVIVEX.MRO.CodeSnippet
{
    class TaskOwnerCodeSnippetMenuItem : MROCodeSnippetMenuItem
    {
        public TaskOwnerCodeSnippetMenuItem(string key)
            : base(key)            
        {
            Text = key;
            Image = CYVIVEX.Interface.Module.MRO.Properties.Resources.VSProject_CSCodefile;
        }

        public override string GetCodeSnippet()
        {
            var builder = new StringBuilder();

            builder.AppendLine("public virtual System.Collections.Generic.IEnumerable<CYVIVEX.MRO.ITaskChild> TaskChildren()");
            builder.AppendLine("{");
            builder.AppendLine("	return null; // please insert your project/customer specific code/implementation here");
            builder.AppendLine("}");
            builder.AppendLine("");

            // These two methods repeat the text of the task snippet, because the task owner
            // interface derives from the task child interface through the task item interface.
            builder.AppendLine("public virtual CYVIVEX.MRO.ITaskOwner TaskOwner()");
            builder.AppendLine("{");
            builder.AppendLine("	return null; // please insert your project/customer specific code/implementation here");
            builder.AppendLine("}");
            builder.AppendLine("");

            builder.AppendLine("public virtual string GetTaskOwnerLinkName()");
            builder.AppendLine("{");
            builder.AppendLine("	return \"TASK_OWNER\"; // please insert your project/customer specific code/implementation here");
            builder.AppendLine("}");

            return builder.ToString();
        }
    }
}
