namespace Tekla.Technology.Akit.Internal
{
    /// <summary>
    /// The lines of one form script snippet and what was committed to produce them.
    /// </summary>
    public interface INewFormScriptSnippetEventArgs
    {
        string[] SourceLines { get; }

        IFormScriptCommitInfo CommitInfo { get; }
    }
}
