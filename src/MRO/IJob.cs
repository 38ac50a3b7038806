using System;
using CYVIVEX.Kernel;

namespace CYVIVEX.MRO
{
	/// <summary>
	/// Base contract for persisted MRO objects, giving identity, lifecycle flags and named property
	/// access.
	/// </summary>
	public interface IJob
	{
		/// <summary>
		/// Deleted and new instances may have no stored state, so check these before relying on
		/// properties.
		/// </summary>
		bool IsDeleted { get; }
		bool IsNewInstance { get; }
		Guid UID { get; }

		/// <summary>
		/// Tries to get a named properties of this instance.
		/// </summary>
		/// <param name="name">Name of a property</param>
		/// <param name="property">The property of this instance</param>
		/// <returns>True if the named propery is available for this instance, false otherwise. </returns>
		bool TryGetProperty(string name, out BaseProperty property);

		/// <summary>
		/// Tries to get the value of a named property of this instance. The cast target type must match the value type of the propertyName.
		/// </summary>
		/// <typeparam name="T">Value type of named property.</typeparam>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="value">The result value.</param>
		/// <returns>True if the cast was successful, false otherwise.</returns>
		bool TryGetValue<T>(string propertyName, out T value);

		/// <summary>
		/// All properties of the instance; TryGetProperty reads a single one by name.
		/// </summary>
		CYVIVEXPropertyList<BaseProperty> Properties { get; }

		/// <summary>
		/// 
		/// Add an item/BaseObject to the list of childre which are not yet saved into CYVIVEX space.
		/// Ensures all new children are saved together with this IJobPerforming instance,
		/// when UpdateProperties() is called.
		/// 
		/// Intended to be used for valid dataset state into CYVIVEX by the SaveToCYVIVEX logic, when
		/// InternalJobPerforming.UpdateProperties() is called.
		/// The Entire list of  UnsavedChildren() of this IJobPerforming instance will be updated
		/// as well as all save to childs of there UnsavedChildren() lists.
		/// If you need this feature for IJobInformations use this IJobInformationPerforming.UpdateProperties()
		/// and request the IJobPerforming instance by IJobInformationPerforming.Parent()
		/// </summary>
		/// <param name="item">C potential save together with this instance</param>
		bool AddToUnsavedChildren(BaseClass item);
	}
}
