/*
 * Delegate types for control events: a graph added or changed, undo or paste becoming available,
 * and a color-and-width context menu.
 */
namespace DrawControl
{
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections;
	
	public delegate void GraphAddedHandler(GraphBase graph);
	public delegate void GraphChangedHandler(ArrayList message);
	public delegate void UndoEnabledHandler(bool undoEnabled);
	public delegate void PasteEnabledHandler(bool pasteEnabled);
	public delegate void ContextMenuColorAndWidthHandler(int whichMenu, Point point);
}
