/*
 * Holds the ordered set of shapes on a drawing canvas in an ArrayList, where index 0 is the
 * topmost shape because Draw paints from the last entry to the first. Shapes are found either by
 * their Guid stamp or by their Selected flag. The editing methods (delete, pen and font changes,
 * pointer image, layer moves) act on every selected shape. They then hand the Canvas an undo
 * record and call its matching Send method with the stamps they touched. Serialization stores the
 * concrete type name under "Type0" and the whole list under "GArray0", and the protected
 * constructor reads them back through a temporary instance.
 */
using System;
using System.Collections;
using System.Text;
using System.Drawing;
using System.Runtime.Serialization;
using System.Reflection;
using System.Diagnostics;
using System.Globalization;


namespace DrawControl
{
    /// <summary>
    /// Summary description for GraphList.
    /// </summary>
    /// 
    [Serializable]
    public class GraphList
    {
        // attributes

        private ArrayList graphList;


        // properties

        public int Count
        {
            // Count covers every entry, selected or not.
            get 
            {
                Debug.Assert(graphList != null);
                return graphList.Count;
            }
        }

        /// <summary>
        /// Counts selected entries with a full scan of the list, so the cost grows with the list
        /// length.
        /// </summary>
        internal int SelectionCount
        {
            get 
            {
                int count = 0;
                Debug.Assert(graphList != null);
                foreach (GraphBase g in graphList)
                {
                    if (g.Selected) { count++; }
                }
                return count;
            }
        }
        

        // methods

        public GraphList()
		{
            graphList = new ArrayList();
		}

        /// <summary>
        /// Resolves the type name stored under "Type0" only within the executing assembly and
        /// rejects anything that is not a GraphList. It then lets a temporary instance read
        /// "GArray0" through LoadFromStream and adopts that instance's list, which replaces the
        /// ArrayList created at the top.
        /// </summary>
        protected GraphList(SerializationInfo info, StreamingContext context)
        {
            graphList = new ArrayList();
            // retrieve type
            string gType = (string)info.GetString(String.Format(
                CultureInfo.InvariantCulture, "{0}{1}", "Type", 0));
            Type graphType = Assembly.GetExecutingAssembly().GetType(gType);
            // GetType returns null for a name it cannot resolve, so both an unknown type and an
            // unrelated type end in the SerializationException.
            if (graphType == null || !typeof(GraphList).IsAssignableFrom(graphType))
            {
                throw new SerializationException("Unexpected graph list type.");
            }
            object newObject = Assembly.GetExecutingAssembly().CreateInstance(gType);

            // load info
            ((GraphList)newObject).LoadFromStream(info, 0);

            // set my values
            graphList = ((GraphList)newObject).graphList;
        }

        /// <summary>
        /// Painting runs from the last index down to 0, so each later paint covers the earlier
        /// ones. With [A,B,C], C is drawn first and A last, on top. Each selection rectangle is
        /// drawn right after its own shape, so a shape nearer index 0 can paint over it.
        /// </summary>
        internal void Draw(Canvas canvas, Graphics g)
        {
            // draw in reverse order - first in the list will be on top of all others
            for (int i = graphList.Count - 1; i >= 0; i--)
            {
                GraphBase graph = (GraphBase)(graphList[i]);
                graph.Draw(canvas, g);
                if (graph.Selected) { graph.DrawSelectionRectangle(g); }
            }
        }

        public GraphBase this[int index]
        {
            get
            {
                Debug.Assert(index >= 0 && index <= (graphList.Count - 1));
                // The assertion fires only in debug builds. Otherwise an index below 0, or at or
                // past Count, gets null instead of an exception.
                if (index < 0 || index >= graphList.Count) { return null; }
                return (GraphBase)(graphList[index]);
            }
        }

        internal void Clear()
        {
            graphList.Clear();
        }

        /// <summary>
        /// The index counts only selected entries, zero-based, in list order. With [A,B,C] and A
        /// and C selected, index 0 gives A, 1 gives C and 2 gives null.
        /// </summary>
        internal GraphBase GetSelectedObject(int index)
        {
            int count = -1;
            Debug.Assert(graphList != null);
            foreach (GraphBase graph in graphList)
            {
                if (graph.Selected)
                {
                    count++;
                    if (count == index) { return graph; }                    
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the matching entry with the lowest index, or null when no entry carries the
        /// stamp.
        /// </summary>
        internal GraphBase GetGraphByStamp(Guid lStamp)
        {
            Debug.Assert(graphList != null);
            for (int i = 0; i < graphList.Count; i++)
            {
                if (((GraphBase)graphList[i]).Stamp == lStamp) 
                { 
                    return ((GraphBase)graphList[i]); 
                }
            }
            return null;
        }

        /// <summary>
        /// Inserting at 0 puts the new shape on top of all the others when drawn.
        /// </summary>
        internal void Add(GraphBase graph)
        {
            Debug.Assert(graphList != null);
            graphList.Insert(0, graph);
        }

        /// <summary>
        /// The index goes straight to ArrayList.Insert, so it must lie between 0 and Count
        /// inclusive; any other value throws ArgumentOutOfRangeException.
        /// </summary>
        internal void AddWithIndex(GraphBase graph, int index)
        {
            Debug.Assert(graphList != null);
            graphList.Insert(index, graph);
        }

        /// <summary>
        /// Appending places the shape beneath all the others when drawn.
        /// </summary>
        internal void AddToEnd(GraphBase graph)
        {
            Debug.Assert(graphList != null);
            graphList.Add(graph);
        }

        internal void SelectAll()
        {
            Debug.Assert(graphList != null);
            foreach (GraphBase graph in graphList)
            {
                graph.Selected = true;
            }
        }

        /// <summary>
        /// Besides clearing every Selected flag, this removes all child controls from the canvas.
        /// </summary>
        internal void UnselectAll(Canvas canvas)
        {           
            Debug.Assert(graphList != null);
            foreach (GraphBase graph in graphList)
            {
                graph.Selected = false;
            }
            canvas.Controls.Clear();
        }

        /// <summary>
        /// Replaces the selection rather than extending it. Everything is first unselected (and the
        /// canvas controls cleared), then each shape that intersects the rectangle is selected.
        /// </summary>
        internal void SelectInRectangle(Canvas canvas, Rectangle rectangle)
        {
            UnselectAll(canvas);
            Debug.Assert(graphList != null);
            foreach (GraphBase graph in graphList)
            {
                if (graph.IntersectsWith(rectangle)) { graph.Selected = true; }
            }
        }

        /// <summary>
        /// Adds to the current selection without unselecting anything, and marks every entry that
        /// carries the stamp.
        /// </summary>
        internal void SelectByStamp(Guid stamp)
        {
            Debug.Assert(graphList != null);
            for (int i = graphList.Count - 1; i >= 0; i--)
            {
                if (((GraphBase)graphList[i]).Stamp == stamp) 
                { 
                    ((GraphBase)graphList[i]).Selected = true; 
                }
            }
        }        

        /// <summary>
        /// Walks from the end so that removing entry i leaves the lower indexes untouched. Each
        /// recorded [shape, index] pair therefore holds the shape's position in the list before the
        /// deletion.
        /// </summary>
        internal void DeleteSelected(Canvas canvas)
        {
            ArrayList undoArray = new ArrayList();
            ArrayList messageArray = new ArrayList();
            Debug.Assert(graphList != null);
            for (int i = graphList.Count - 1; i >= 0; i--)
            {
                if (((GraphBase)graphList[i]).Selected)
                {
                    //save for undo
                    ArrayList undoArrayMember = new ArrayList();
                    undoArrayMember.Add((GraphBase)graphList[i]);
                    undoArrayMember.Add(i);
                    undoArray.Add(undoArrayMember);
                                        
                    messageArray.Add(((GraphBase)graphList[i]).Stamp);                    
                    DeleteByStamp(canvas, ((GraphBase)graphList[i]).Stamp);                    
                }
            }
            // The canvas child controls are cleared even when nothing was selected.
            canvas.Controls.Clear();

            //save for undo
            if (messageArray.Count > 0)
            {
                // Undo state and the delete message are set only when at least one shape was
                // removed. Otherwise no undo call is made.
                canvas.setUndoMembersNull();
                // Reversing gives ascending indexes, so reinserting the pairs in order rebuilds
                // the list. From [A,B,C] with A and C deleted, the record is [A,0],[C,2].
                // Inserting A at 0 gives [A,B], then inserting C at 2 gives [A,B,C].
                undoArray.Reverse();
                canvas.UndoDeleteObjects = undoArray;
                canvas.SetUndoStatus(true);
                canvas.SendDeleteMessage(messageArray);                
            }
        }

        /// <summary>
        /// Removes every entry with the stamp. It scans backward so that each removal does not
        /// shift the entries still to be checked.
        /// </summary>
        internal void DeleteByStamp(Canvas canvas, Guid stamp)
        {
            Debug.Assert(graphList != null);
            for (int i = graphList.Count - 1; i >= 0; i--)
            {
                if (((GraphBase)graphList[i]).Stamp == stamp)
                {
                    graphList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Performs the same removal as DeleteByStamp, with no Canvas involved and no undo record.
        /// </summary>
        internal void DeleteByStampIgnoringUndo(Guid stamp)
        {
            Debug.Assert(graphList != null);
            for (int i = graphList.Count - 1; i >= 0; i--)
            {
                if (((GraphBase)graphList[i]).Stamp == stamp)
                {
                    graphList.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Every entry with the stamp gets the same MoveAndResize call, with the four coordinates
        /// passed through unchanged.
        /// </summary>
        internal void MoveByStamp(Guid stamp, int x1, int y1, int x2, int y2)
        {
            Debug.Assert(graphList != null);
            for (int i = graphList.Count - 1; i >= 0; i--)
            {
                if (((GraphBase)graphList[i]).Stamp == stamp)
                {
                    ((GraphBase)graphList[i]).MoveAndResize(x1, y1, x2, y2);
                }
            }
        }

        /// <summary>
        /// The undo record is a two-element list: the stamps of the changed shapes, and at the same
        /// positions their pen colors from before the change, both in list order. The width, font
        /// and pointer-image setters below use the same layout.
        /// </summary>
        internal void SetPenColor(Canvas canvas, Color color)
        {
            ArrayList oldValue = new ArrayList();
            ArrayList undoStamps = new ArrayList();
            Debug.Assert(graphList != null);
            foreach (GraphBase graph in graphList)
            {
                if (graph.Selected)
                {
                    //saves these for undo later
                    oldValue.Add(graph.PenColor);
                    graph.PenColor = color;
                    undoStamps.Add(graph.Stamp);
                }
            }

            //save for undo
            if (undoStamps.Count > 0)
            {
                canvas.setUndoMembersNull();
                ArrayList undoArray = new ArrayList();
                undoArray.Add(undoStamps);
                undoArray.Add(oldValue);
                canvas.UndoColor = undoArray;
                canvas.SetUndoStatus(true);
                canvas.SendGraphColorChanged(undoStamps, color);
            }
        }

        /// <summary>
        /// Mirrors SetPenColor, saving the old widths into UndoWidth.
        /// </summary>
        internal void SetPenWidth(Canvas canvas, int width)
        {
            ArrayList oldValue = new ArrayList();
            ArrayList undoStamps = new ArrayList();
            Debug.Assert(graphList != null);
            foreach (GraphBase graph in graphList)
            {
                if (graph.Selected)
                {
                    //saves these for undo later
                    oldValue.Add(graph.PenWidth);
                    graph.PenWidth = width;
                    undoStamps.Add(graph.Stamp);                    
                }
            }

            //save for undo
            if (undoStamps.Count > 0)
            {
                canvas.setUndoMembersNull();
                ArrayList undoArray = new ArrayList();
                undoArray.Add(undoStamps);
                undoArray.Add(oldValue);
                canvas.UndoWidth = undoArray;
                canvas.SetUndoStatus(true);
                canvas.SendGraphWidthChanged(undoStamps, width);
            }
        }

        /// <summary>
        /// Only selected GraphText entries change. Other selected shapes are skipped and get no
        /// undo entry, so with no selected text nothing is recorded or sent.
        /// </summary>
        internal void SetFontFamily(Canvas canvas, FontFamily fFamily)
        {
            ArrayList oldValue = new ArrayList();
            ArrayList undoStamps = new ArrayList();
            Debug.Assert(graphList != null);
            foreach (GraphBase graph in graphList)
            {
                if (graph.Selected && graph is GraphText)
                {
                    GraphText gText = (GraphText)graph;
                    //saves these for undo later
                    oldValue.Add(gText.FontFamily);
                    gText.FontFamily = fFamily;
                    undoStamps.Add(graph.Stamp);                    
                }
            }

            //save for undo
            if (undoStamps.Count > 0)
            {
                canvas.setUndoMembersNull();
                ArrayList undoArray = new ArrayList();
                undoArray.Add(undoStamps);
                undoArray.Add(oldValue);
                canvas.UndoFontFamily = undoArray;
                canvas.SetUndoStatus(true);
                canvas.SendGraphFontFamilyChanged(undoStamps, fFamily);                
            }
        }

        /// <summary>
        /// Follows the same pattern as SetFontFamily for the font size, kept in UndoFontSize.
        /// </summary>
        internal void SetFontSize(Canvas canvas, float fSize)
        {
            ArrayList oldValue = new ArrayList();
            ArrayList undoStamps = new ArrayList();
            Debug.Assert(graphList != null);
            foreach (GraphBase graph in graphList)
            {
                if (graph.Selected && graph is GraphText)
                {
                    GraphText gText = (GraphText)graph;
                    //saves these for undo later
                    oldValue.Add(gText.FontSize);
                    gText.FontSize = fSize;
                    undoStamps.Add(graph.Stamp);
                }
            }

            //save for undo
            if (undoStamps.Count > 0)
            {
                canvas.setUndoMembersNull();
                ArrayList undoArray = new ArrayList();
                undoArray.Add(undoStamps);
                undoArray.Add(oldValue);
                canvas.UndoFontSize = undoArray;
                canvas.SetUndoStatus(true);
                canvas.SendGraphFontSizeChanged(undoStamps, fSize);
            }
        }

        /// <summary>
        /// Follows the same pattern as SetFontFamily for the font style, kept in UndoFontStyle.
        /// </summary>
        internal void SetFontStyle(Canvas canvas, FontStyle fStyle)
        {
            ArrayList oldValue = new ArrayList();
            ArrayList undoStamps = new ArrayList();
            Debug.Assert(graphList != null);

            foreach (GraphBase graph in graphList)
            {
                if (graph.Selected && graph is GraphText)
                {
                    GraphText gText = (GraphText)graph;
                    //saves these for undo later
                    oldValue.Add(gText.FontStyle);
                    gText.FontStyle = fStyle;
                    undoStamps.Add(graph.Stamp);
                }
            }

            //save for undo
            if (undoStamps.Count > 0)
            {
                canvas.setUndoMembersNull();
                ArrayList undoArray = new ArrayList();
                undoArray.Add(undoStamps);
                undoArray.Add(oldValue);
                canvas.UndoFontStyle = undoArray;
                canvas.SetUndoStatus(true);
                canvas.SendGraphFontStyleChanged(undoStamps, fStyle);
            }
        }

        /// <summary>
        /// Only selected GraphPointer entries take the new image. Their old images are kept in list
        /// order beside their stamps for undo.
        /// </summary>
        internal void SetPointerImage(Canvas canvas, Image img)
        {
            ArrayList oldValue = new ArrayList();
            ArrayList undoStamps = new ArrayList();
            Debug.Assert(graphList != null);
            foreach (GraphBase graph in graphList)
            {
                if (graph is GraphPointer && graph.Selected)
                {
                    GraphPointer gp = (GraphPointer)graph;
                    //saves these for undo later
                    oldValue.Add(gp.PointerImage);
                    gp.PointerImage = img;
                    undoStamps.Add(graph.Stamp);
                }
            }

            //save for undo
            if (undoStamps.Count > 0)
            {
                canvas.setUndoMembersNull();
                ArrayList undoArray = new ArrayList();
                undoArray.Add(undoStamps);
                undoArray.Add(oldValue);
                canvas.UndoPointerImage = undoArray;
                canvas.SetUndoStatus(true);
                canvas.SendPointerImageChanged(undoStamps, img);
            }
        }

        /// <summary>
        /// Selected shapes are pulled out from the highest index down, then each is inserted at 0
        /// in that order, which keeps their relative order. [A,B,C] with A and C selected becomes
        /// [B], then [C,B], then [A,C,B].
        /// </summary>
        internal bool MoveSelectionToFront(Canvas canvas)
        {
            ArrayList undoArray = new ArrayList();
            ArrayList undoStamps = new ArrayList();
            ArrayList selectedList = new ArrayList();
            Debug.Assert(graphList != null);
            for (int i = graphList.Count - 1; i >= 0; i--)
            {
                if (((GraphBase)graphList[i]).Selected)
                {
                    GraphBase graph = (GraphBase)graphList[i];

                    //save for undo
                    ArrayList member = new ArrayList();
                    member.Add(graph.Stamp);
                    member.Add(i);      //order in list
                    // Each undo member pairs a stamp with its index before the move, and the
                    // members are stored in descending index order.
                    undoArray.Add(member);
                    undoStamps.Add(graph.Stamp);
                    
                    selectedList.Add(graphList[i]);
                    graphList.RemoveAt(i);
                }
            }
            for(int i = 0; i < selectedList.Count; i++)
            {
                graphList.Insert(0, selectedList[i]);
            }

            if (undoStamps.Count > 0)
            {   
                // save for undo
                canvas.setUndoMembersNull();
                canvas.UndoBringToFront = undoArray;
                canvas.SetUndoStatus(true);
                canvas.SendBringToFront(undoStamps);
            }

            // The canvas is refreshed whether or not anything moved. The return value tells the
            // caller whether any shape changed layer.
            canvas.Refresh();
            return selectedList.Count > 0;
        }

        /// <summary>
        /// Selected shapes are collected from the highest index down, then appended from the last
        /// collected to the first, so their relative order holds at the bottom. [A,B,C] with A and
        /// C selected becomes [B], then [B,A], then [B,A,C].
        /// </summary>
        internal bool MoveSelectionToBack(Canvas canvas)
        {
            ArrayList undoArray = new ArrayList();
            ArrayList undoStamps = new ArrayList();
            ArrayList selectedList = new ArrayList();
            Debug.Assert(graphList != null);
            for (int i = graphList.Count - 1; i >= 0; i--)
            {
                if (((GraphBase)graphList[i]).Selected)
                {
                    GraphBase graph = (GraphBase)graphList[i];

                    //save for undo
                    ArrayList member = new ArrayList();
                    member.Add(graph.Stamp);
                    member.Add(i);      //order in list
                    undoArray.Add(member);
                    undoStamps.Add(graph.Stamp);                    

                    selectedList.Add(graphList[i]);
                    graphList.RemoveAt(i);
                }
            }
            for (int i = selectedList.Count - 1; i >= 0; i--)
            {
                graphList.Add(selectedList[i]);
            }

            if (undoStamps.Count > 0)
            {
                //save for undo
                canvas.setUndoMembersNull();
                canvas.UndoSendToBack = undoArray;
                canvas.SetUndoStatus(true);
                canvas.SendSendToBack(undoStamps);
            }

            canvas.Refresh();
            return selectedList.Count > 0;
        }

        #region Serialization
        /// <summary>
        /// Writes the concrete type name under "Type0" ahead of the list, and the protected
        /// constructor checks that name before loading.
        /// </summary>
        internal void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(String.Format("{0}{1}", "Type",0), GetType().FullName);
            SaveToStream(info, 0);
        }

        /// <summary>
        /// The key is "GArray" plus orderNumber, so different numbers give separate keys in one
        /// SerializationInfo. The whole ArrayList is stored as a single value.
        /// </summary>
        internal void SaveToStream(SerializationInfo info, int orderNumber)
        {
            // save info
            info.AddValue(String.Format(
                CultureInfo.InvariantCulture, "{0}{1}", "GArray", orderNumber),
                graphList);
        }

        /// <summary>
        /// Replaces the current list with the ArrayList found under the key that SaveToStream uses.
        /// A missing key makes GetValue throw SerializationException.
        /// </summary>
        internal void LoadFromStream(SerializationInfo info, int orderNumber)
        {
            // retrieve info
            graphList = (ArrayList)info.GetValue(String.Format(
                CultureInfo.InvariantCulture, "{0}{1}", "GArray", orderNumber),
                typeof(ArrayList));
        }
        #endregion
    }       
}
