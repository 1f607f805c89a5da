/*
 * Subclass of BasicTask that adds no behaviour; both constructors forward to BasicTask, so drawing
 * and interaction are inherited unchanged.
 */
using System.Windows.Forms;
using Microsoft.SqlServer.Dts.Runtime;
using CoreComponents;

namespace SSISDesignerComponents
{
    public class DataFlowTask : BasicTask
    {
        public DataFlowTask()
        {
        }

        public DataFlowTask(DesignSurface host, TaskWrapper details, string iconResource, int layer)
            : base(host, details, iconResource, layer)
        {
        }
    }
}
