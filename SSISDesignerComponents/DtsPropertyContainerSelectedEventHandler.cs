/*
 * Delegate for events reporting that a DTS property container was selected.
 */
namespace SSISDesignerComponents {
    public delegate void DtsPropertyContainerSelectedEventHandler(object sender, DtsPropertyArgs e);

}
