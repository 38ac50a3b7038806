/*
 * Adds no members, so it behaves exactly like MROCheckTaskManager.
 */
namespace CYVIVEX.MRO
{
    public class MROCheckTaskManagement : MROCheckTaskManager
    {
    }
}
