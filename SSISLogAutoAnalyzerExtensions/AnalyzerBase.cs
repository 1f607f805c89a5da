/*
 * Base for analyzers: the virtual Collections property reads and writes the public _collections
 * field, and each derived class implements Analyze, which hands back text through a StringBuilder.
 */
namespace SSISLogAutoAnalyzerExtensions
{
    using CoreComponents;
    using System.Text;

    public abstract class AnalyzerBase
    {
        public virtual PackageAndLogCollections Collections
        {
            get
            {
                return _collections;
            }
            set
            {
                _collections = value;
            }
        }
        public PackageAndLogCollections _collections;

        public abstract bool Analyze(out StringBuilder writer);
    }
}
