/*
 * Supplies the menu entry that generates a stub for the task interface: a TaskOwner method that
 * returns null and a GetTaskOwnerLinkName method that returns the literal TASK_OWNER, each marked
 * for project-specific code.
 */
using System.Text;

namespace CYVIVEX.MRO.CodeSnippet
{
    class TaskCodeSnippetMenuItem : MROCodeSnippetMenuItem
    {
        public TaskCodeSnippetMenuItem(string key)
            : base(key)
        {
            Text = key;
            Image = CYVIVEX.Interface.Module.MRO.Properties.Resources.VSProject_CSCodefile;
        }

        public override string GetCodeSnippet()
        {
            var builder = new StringBuilder();

            builder.AppendLine("public virtual CYVIVEX.MRO.ITaskOwner TaskOwner()");
            builder.AppendLine("{");
            builder.AppendLine("	return null; // please insert your project/customer specific code/implementation here");
            builder.AppendLine("}");
            builder.AppendLine("");

            builder.AppendLine("public virtual string GetTaskOwnerLinkName()");
            builder.AppendLine("{");
            // The escaped quotes put the string literal TASK_OWNER into the generated code as the
            // default link name.
            builder.AppendLine("	return \"TASK_OWNER\"; // please insert your project/customer specific code/implementation here");
            builder.AppendLine("}");

            return builder.ToString();
        }
    }
}
