/*
 * Lays out text, images and simple tables inside a rectangle, with optional scrolling. The add
 * methods only append entries to a DocFile: each entry gets a type, an index into the list for its
 * kind and an alignment, and these three lists grow together. GenerateDocument deletes the objects
 * it made before, then walks the entries top to bottom. It creates text boxes and images, stacks
 * them by height and places table cells side by side in one row. Scrolling never rebuilds
 * anything; it shifts the generated objects by the change in offset, and UpDateViewArea resizes
 * the scroll bar and hands the document rectangle to every object.
 */
using System;
using System.Collections.Generic;
using Game1.GameState;
using Microsoft.Xna.Framework;
using Game1.Graphics.Relation.Doc;
using Microsoft.Xna.Framework.Graphics;
using Game1.Graphics;

namespace Game1.Graphics.Relation
{
    class Document : Point
    {
        /// <summary>
        /// The state that owns the generated objects; InitDoc sets it, and it is needed before any
        /// generation or deletion.
        /// </summary>
        Abs currentState;
        bool highRes = false;
        DocFile file = new DocFile();

        /// <summary>
        /// Every object created by GenerateDocument; deleted and emptied on each rebuild and on
        /// Clear.
        /// </summary>
        List<cCameraObject> generatedObjects = new List<cCameraObject>();

        /// <summary>
        /// Laid-out height in pixels, including the 24-pixel margins at top and bottom; it sets the
        /// scroll range and the scroll bar length.
        /// </summary>
        float documentHeight = 0f;
        /// <summary>
        /// scrollVal is the scroll fraction, 0 at the top and 1 at the bottom. scrollY is the pixel
        /// offset already applied to the objects, kept so that scroll can move them by the
        /// difference.
        /// </summary>
        float scrollVal = 0f;
        float scrollY = 0f;

        float zoom = 1f;

        /// <summary>
        /// Last style applied by ChangeStyle; it starts at NUM so the first text entry always sets
        /// a font and a size.
        /// </summary>
        TextStyle style = TextStyle.NUM;
        LoadedFont styleFont = LoadedFont.TestFontArial;
        Vector2 styleSize = Vector2.One;

        /// <summary>
        /// Replaces the entries without rebuilding; GenerateDocument must run before they appear.
        /// </summary>
        public DocFile File { set { file = value; } }
        public float ScrollValue
        {
            get { return scrollVal; }
            set
            {
                // Clamped to 0..1. Only a value above 1 turns autoScroll off; a value of exactly 1
                // leaves it as it is.
                scrollVal = value;
                if (scrollVal < 0)
                {
                    scrollVal = 0;
                }
                else if (scrollVal > 1)
                {
                    scrollVal = 1;
                    autoScroll = false;
                }
                scroll();
            }

        }

        /// <summary>
        /// Zoom is clamped to 0.4..2 and the whole document is rebuilt, which also puts the scroll
        /// back at the top.
        /// </summary>
        public float TextZoom { get { return zoom; } set { zoom = functions.SetBounds(value, 0.4f, 2f); style = TextStyle.NUM; GenerateDocument(); } }

        /// <summary>
        /// Width in pixels of the scroll bar strip at the document's right edge.
        /// </summary>
        int SCROLLER_W = 8;

        public bool autoScroll = false;

        public override bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                // The scroller pieces exist only if InitDoc was asked to build them; the generated
                // objects are then updated by UpDateViewArea.
                visible = value;
                if (scrollerGroup != null)
                {
                    foreach (cImage i in scrollerGroup)
                    {
                        i.Visible = value;
                    }
                    scrollBar.Visible = value;
                }
                UpDateViewArea();
            }
        }
        Parent scrollBar = null;
        List<cImage> scrollerGroup = null;

        public void InitDoc(Abs state, Vector2 pos, Vector2 size, bool scroller, ImageLayers imgLayer)
        {
            // highRes selects the larger text scales in ChangeStyle, so it must be read here
            // before any text is generated.
            highRes = state.IsHighRes;
            currentState = state;
            Initpoint(pos, size);
            Layer = imgLayer;

            // The scroller has three parts: a black border strip at the right edge, a light gray
            // inset one pixel in from each side, and a dark blue tile that becomes the movable
            // bar, with a grip child centered on it. Each part gets its own small paint-layer
            // offset from the document's layer.
            if (scroller)
            {
                cImage border = new cImage();
                cImage background = new cImage();

                border.TileType = numIMAGE_TILETYPE.WhiteBox;
                border.QuickInit(LoadedTexture.WhiteBlock, new Vector2(Right, Ypos), new Vector2(SCROLLER_W, Height), 0, Vector2.One, state, false, ImageLayers.Lay9, true);
                border.PaintLayer = PaintLayer - 0.001f;
                border.ColorAndAlfa = Color.Black;

                background.TileType = numIMAGE_TILETYPE.WhiteBox;
                background.QuickInit(LoadedTexture.WhiteBlock, border.Position + Vector2.One, new Vector2(SCROLLER_W - 2, Height - 2), 0, Vector2.One, state, false, ImageLayers.Lay9, true);
                background.PaintLayer = PaintLayer - 0.002f;
                background.ColorAndAlfa = Color.LightGray;

                cImage scrollTile = new cImage();
                scrollTile.QuickInit(LoadedTexture.WhiteBlock, border.Position, border.Size, 0, Vector2.One, state, false, ImageLayers.Lay9, true);
                scrollTile.PaintLayer = PaintLayer - 0.003f;
                scrollTile.ColorAndAlfa = Color.DarkBlue;
                scrollBar = new Parent();
                scrollBar.InitParent(scrollTile);
                cImage grip = new cImage();
                grip.QuickInit(LoadedTexture.Tiles, Vector2.One, functions.V2(SCROLLER_W * 4), 10, Vector2.One, state, true, ImageLayers.Lay9, true);
                scrollBar.AddChild(grip, functions.V2(0.5f), Vector2.One, 0, -1, ChildType.PositionOnly);
                grip.Transparensy = 0.7f;
                // Only the fixed border and background go in this group; the moving bar is reached
                // through scrollBar.
                scrollerGroup = new List<cImage>() { border, background};

            }
        }
        
        public void addCell(float ProcentWidth, Align align)
        {
            file.PointerType.Add(DocPart.Cell);
            // A fraction is stored as a whole percent, so 0.25 becomes 25 and anything below 0.01
            // becomes 0. A zero-width cell shares the percent that the sized cells leave over. The
            // entry right after a cell becomes its content.
            file.CellWidth.Add((int)(ProcentWidth * 100f));
            file.PointerIndex.Add(file.CellWidth.Count - 1);
            file.Alignments.Add((int)align);
        }


        public void addImage(LoadedTexture texture, float scale, int sourcePos, Vector2 sourceSize, Align align)
        {
            cImage tile = new cImage();
            // A temporary cImage turns the tile position and frame size into a source rectangle.
            // Only that rectangle, the texture and the scale (a percent of the document width) are
            // stored.
            tile.GetTileSize(false, Vector2.One);
            tile.NewTilePos(sourcePos);
            tile.NewFrameSize(sourceSize);
            file.imageTexture.Add((int)texture);
            file.imageSource.Add(tile.SourcePos);
            file.imageScale.Add((int)(scale * 100f));
            file.PointerType.Add(DocPart.Image);
            file.PointerIndex.Add(file.imageTexture.Count - 1);
            file.Alignments.Add((int)align);

        }

        public void addTable(float ProcentWidth,  Align align)
        {
            file.PointerType.Add(DocPart.Table);
            file.TableWidth.Add((int)(ProcentWidth * 100f));
            file.PointerIndex.Add(file.TableWidth.Count - 1);
            file.Alignments.Add((int)align);
        }
        public void addText(string textString, Align align, TextStyle style)
        {
            file.texts.Add(textString);
            file.TextStyle.Add((int)style);
            file.PointerType.Add(DocPart.Text);
            file.PointerIndex.Add(file.texts.Count - 1);
            file.Alignments.Add((int)align);
        }


        public void BR()
        {
            file.PointerType.Add(DocPart.BR);
            // A line break adds 20 pixels of height; its index and alignment are not read by
            // GenerateDocument.
            file.PointerIndex.Add(0);
            file.Alignments.Add(0);
        }

        public void ChangeStyle(TextStyle newstyle)
        {
            // Font and size change only when the style changes; TextZoom forgets the last style so
            // that the rebuild rescales it.
            if (style != newstyle)
            {
                style = newstyle;
                // Each style picks a font and a base scale, smaller when not high-res, then
                // multiplies by zoom. For example, HeadMed at low resolution with zoom 1.5 gives
                // 0.75 × 1.5 = 1.125.
                switch (newstyle)
                {
                    case TextStyle.Body:
                        styleFont = LoadedFont.TimesS;
                        if (highRes)
                        {
                            styleSize = functions.V2(1);
                        }
                        else
                        {
                            styleSize = functions.V2(0.6f);
                        }
                        break;
                    case TextStyle.HeadBig:
                        styleFont = LoadedFont.TimesL;
                        if (highRes)
                        {
                            styleSize = functions.V2(1.2f);
                        }
                        else
                        {
                            styleSize = functions.V2(0.85f);
                        }
                        break;
                    case TextStyle.HeadMed:
                        styleFont = LoadedFont.TimesBold;
                        if (highRes)
                        {
                            styleSize = functions.V2(1.1f);
                        }
                        else
                        {
                            styleSize = functions.V2(0.75f);
                        }
                        break;
                    case TextStyle.HeadSmall:
                        styleFont = LoadedFont.TimesBold;
                        if (highRes)
                        {
                            styleSize = functions.V2(1f);
                        }
                        else
                        {
                            styleSize = functions.V2(0.6f);
                        }
                        break;
                    case TextStyle.ImageText:
                        styleFont = LoadedFont.TestFontArial;
                        if (highRes)
                        {
                            styleSize = functions.V2(1f);
                        }
                        else
                        {
                            styleSize = functions.V2(0.6f);
                        }
                        break;
                }
                styleSize *= functions.V2(zoom);
            }

        }
        public void Clear()
        {
            DeleteGeneratedObjects();
            // Leaves an empty DocFile; nothing is shown until new entries are added and
            // GenerateDocument runs.
            file = new DocFile();
        }
        void DeleteGeneratedObjects()
        {
            foreach (cCameraObject obj in generatedObjects)
            {
                obj.DeleteMe(currentState);
            }
            generatedObjects.Clear();
            // Removing the objects also resets scrolling to the top, because the stored offset no
            // longer belongs to any object.
            scrollVal = 0;
            scrollY = 0;
            autoScroll = false;
        }
        public void EndTable()
        {
            file.PointerType.Add(DocPart.EndTable);
            // Points at the most recently added table.
            file.PointerIndex.Add(file.TableWidth.Count - 1);
            file.Alignments.Add(0);
        }

        public void GenerateDocument()
        {
            DeleteGeneratedObjects();
            bool table = false;

            DocPart lastType = DocPart.None;

            // A 24-pixel top margin; the matching bottom margin is added after the loop.
            documentHeight = 24;

            float tempHeight = 0, rowHeight = 0, tableWidth = 0;

            int rowProcent = 0;

            int tableCells = 0;

            List<int> cellprocents = new List<int>();

            List<cCameraObject> cellGroup = new List<cCameraObject>();

            cCameraObject latestGenerated = null;

            Vector2 sectionPos = Vector2.Zero;

            for (int i = 0; i < file.PointerType.Count; i++)
            {
                int point = file.PointerIndex[i];
                sectionPos.X = Xpos;
                // Each entry starts at the current document height. Inside a table that height
                // does not grow until EndTable, so every cell of the row starts at the same Y.
                sectionPos.Y = Ypos + documentHeight;
                switch (file.PointerType[i])
                {
                    case DocPart.Text:
                        ChangeStyle((TextStyle)file.TextStyle[point]);
                        Doc.Text t = new Doc.Text();
                        t.InitTextBox(styleFont, sectionPos, styleSize, currentState, file.texts[point], Color.Black, ImageLayers.Lay3, Width);
                        
                        // Only CenterX is applied to text; other alignments are not.
                        if ((Align)file.Alignments[i] == Align.CenterX) { t.Center = true; }

                        generatedObjects.Add(t);
                        tempHeight = t.BoxHeight;
                        latestGenerated = t;
                        break;
                    case DocPart.Image:
                        Doc.Image img = new Doc.Image();
                        // Width is the stored percent of the document width, and X follows the
                        // alignment. With Width 400 and scale 50, newWidth is 200; CenterX puts
                        // the image at Xpos + 100 and Right at Xpos + 200.
                        float newWidth = (file.imageScale[point] * 0.01f) * Width;
                        float xp = Xpos;
                        switch ((Align)file.Alignments[i])
                        {
                            case Align.CenterX:
                                // Like Left alignment, X is measured from the document's left edge
                                // at Xpos.
                                xp = Xpos + (Width - newWidth) * 0.5f;
                                break;
                            case Align.Right:
                                xp = Xpos + Width - newWidth;
                                break;

                        }
                        // InitDocImg returns the image's height, which is then used the same way
                        // as a text box height.
                        tempHeight = img.InitDocImg(currentState, newWidth,
                            file.imageSource[point], file.imageTexture[point],
                            new Vector2(xp, sectionPos.Y));
                        generatedObjects.Add(img);
                        latestGenerated = img;
                        break;
                    case DocPart.BR:
                        tempHeight = 20;
                        break;
                    case DocPart.Table:
                        // Opening a table resets the row state, and the Table entry itself adds no
                        // height.
                        tempHeight = 0;
                        tableWidth = (file.TableWidth[point] * 0.01f) * Width;
                        cellprocents.Clear();
                        cellGroup.Clear();
                        table = true;
                        rowProcent = 0;
                        rowHeight = 0;
                        tableCells = 0;
                        break;
                    case DocPart.Cell:
                        // rowProcent counts cells with an explicit width, and tableCells adds up
                        // their percents; zero-width cells add to neither.
                        if (file.CellWidth[point] > 0)
                        {
                            rowProcent++;
                        }
                        tableCells += file.CellWidth[point];
                        cellprocents.Add(file.CellWidth[point]);

                        break;
                }

                if (table)
                {
                    if (file.PointerType[i] == DocPart.EndTable)
                    {
                        float tempCellPos = Xpos;
                        int tempCellCnt = tableCells;
                        int cellCount = cellGroup.Count - rowProcent;
                        // Auto-width cells split what is left of 100 percent evenly. For cells 30,
                        // 0, 0: tableCells is 30, rowProcent is 1, cellCount is 2 and
                        // tempSetProcent is 0.35, so the widths are 30%, 35% and 35% of
                        // tableWidth, laid out left to right from Xpos.
                        float tempSetProcent = (100 - tempCellCnt) * 0.01f / cellCount;

                        for (int c = 0; c < cellGroup.Count; c++)
                        {
                            float thisCellWidth = 0;
                            if (cellprocents[c] > 0)
                            {
                                thisCellWidth = cellprocents[c] * 0.01f * tableWidth;
                            }
                            else
                            {
                                thisCellWidth = tempSetProcent * tableWidth;
                            }

                            // Only text boxes take the new width; images keep the width they were
                            // built with and are only moved.
                            if (cellGroup[c].Type == CamObjType.DocText)
                            {
                                Doc.Text cellText = (Doc.Text)cellGroup[c];
                                cellText.Width = thisCellWidth;
                            }                            
                            cellGroup[c].Xpos = tempCellPos;
                            tempCellPos += thisCellWidth;
                        }
                        // The row adds only the height of its tallest cell.
                        documentHeight += rowHeight;

                        table = false;
                    }
                    else if (lastType == DocPart.Cell)
                    {
                        // Content is collected only from the entry right after a Cell, which pairs
                        // cellGroup[c] with cellprocents[c].
                        cellGroup.Add(latestGenerated);
                        if (tempHeight > rowHeight)
                        {
                            rowHeight = tempHeight;
                        }
                    }
                }
                else
                {
                    // Outside a table, each entry adds its own height.
                    documentHeight += tempHeight;
                }

                lastType = file.PointerType[i];
            }
            documentHeight += 24;
            UpDateViewArea();


        }

        public void MoveScroller(float moveVal)
        {
            if (scrollBar != null)
            {
                // Movement is scaled by 18 over the document height. With documentHeight 900, a
                // move of 1 adds 0.02, so longer documents move less per input.
                ScrollValue += moveVal / documentHeight * 18f;
                // A hidden bar means the content fits, so auto-scroll is turned off.
                if (!scrollBar.Visible)
                {
                    autoScroll = false;
                }
            }
        }

        void scroll()
        {
            // Content moves by the overflow times the scroll fraction: with 1000 tall content in a
            // 600 view, 0.5 gives -200. Content shorter than the view has no overflow and stays.
            float YVal = Math.Max(documentHeight - (Height), 0) * -scrollVal;

            // Objects move by the change from the last applied offset rather than being set to an
            // absolute position. Image BasicYpos shifts by the same amount so the two stay
            // together.
            float shift = YVal - scrollY;

            scrollY = YVal;
            foreach (cCameraObject obj in generatedObjects)
            {
                obj.Ypos += shift;
                if (obj.Type == CamObjType.DocImage) 
                {
                    Game1.Graphics.Relation.Doc.Image img = (Game1.Graphics.Relation.Doc.Image)obj;
                    img.BasicYpos += shift;
                
                }
            }

            UpDateViewArea();

            
        }

        void UpDateViewArea()
        {
            if (scrollBar != null)
            {
                // The bar is hidden when the content plus 20 pixels fits. Otherwise its length is
                // the visible share of the document: with Height 600 and documentHeight 1200 it is
                // 300 tall, and at scrollVal 0.5 it sits 150 below the top.
                if (documentHeight + 20 <= Height)
                {
                    scrollBar.Visible = false;
                }
                else
                {
                    scrollBar.Visible = visible;
                    scrollBar.Height = Height / documentHeight * Height;
                    scrollBar.Ypos = (Height - scrollBar.Height) * scrollVal + Ypos;
                }
            }

            if (visible)
            {
                foreach (cCameraObject obj in generatedObjects)
                {
                    // Each object receives the document's position and size as its view area.
                    obj.ViewArea(position, size);
                }
            }
            else
            {
                foreach (cCameraObject obj in generatedObjects)
                {
                    obj.Visible = false;                    
                }
            }
        }
    }
}
