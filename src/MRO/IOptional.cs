namespace CYVIVEX.MRO
{
    /// <summary>
    /// Marks a task child that does not count towards its owner.
    /// </summary>
    public interface IOptional
    {
    }
}
