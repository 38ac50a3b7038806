using System.Collections.Generic;

namespace CYVIVEX.MRO
{
	public interface IConcatenatedTask : ITask
	{
		/// <summary>
		///  Returns the predecessor tasks of this instance. Empty if there are no predecessor tasks.
		/// </summary>
		IEnumerable<IConcatenatedTask> Predecessors();

		/// <summary>
		/// Returns the successor tasks of this instance. Empty if there are no successor tasks.
		/// </summary>
		IEnumerable<IConcatenatedTask> Successors();

		/// <summary>
		/// Integer task state, matching the values of TaskState.
		/// </summary>
		int STATE { get; set; }
	} 
}
