/*
 * Lets an object expose a sequence of alternative task owners.
 */
using System.Collections.Generic;

namespace CYVIVEX.MRO
{
    public interface IHasAlternativeTaskOwners
    {
        IEnumerable<ITaskOwner> AlternativeTaskOwners();
    }
}
