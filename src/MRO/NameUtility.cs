/*
 * Supplies the property name strings used for MRO task data, each as a static getter returning a
 * fixed literal. Three of them differ from their member names (PLANNED_FINISH, PREVIOUS_VALUE and
 * ACTIVE), so the stored key cannot be inferred from the member name.
 */
namespace CYVIVEX.MRO
{
    /// <summary>
    /// Internal and stateless; every getter returns the same string on each call.
    /// </summary>
    internal static class NameUtility
    {
        public static string STARTED
        {
            get { return "STARTED"; }            
        }

        public static string FINISHED
        {
            get { return "FINISHED"; }
        }

        public static string PLANNED_START
        {
            get { return "PLANNED_START"; }
        }

        public static string PLANNED_FINISH
        {
            get { return "PLANNED_END"; }
        }

        public static string WEIGHT
        {
            get { return "WEIGHT"; }
        }

        public static string PROGRESS
        {
            get { return "PROGRESS"; }
        }

        public static string TECH_STATUS
        {
            get { return "TECH_STATUS"; }
        }

        public static string ORGA_STATUS
        {
            get { return "ORGA_STATUS"; }
        }

        public static string TASK_OWNER
        {
            get { return "TASK_OWNER"; }
        }

        public static string VALUE
        {
            get { return "VALUE"; }
        }

        public static string PREVIOUS_VALUE
        {
            get { return "PREVIOUSVALUE"; }
        }

        public static string ACTIVE
        {
            get { return "MRO_ACTIVE"; }
        }

        public static string STATUS
        {
            get { return "STATUS"; }
        }

        public static string NOTAPPLICABLE
        {
            get { return "NOTAPPLICABLE"; }            
        }
    }    
}
