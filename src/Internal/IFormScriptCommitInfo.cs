namespace Tekla.Technology.Akit.Internal
{
    /// <summary>
    /// Identifies a form commit; equal commit info from the same sender is the same commit
    /// repeated.
    /// </summary>
    public interface IFormScriptCommitInfo
    {
    }
}
