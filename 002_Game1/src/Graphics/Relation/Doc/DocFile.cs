/*
 * Stores a document as public lists of pointer indexes and part types, alignments, texts with
 * styles, image textures, source rectangles and scales, and table and cell widths. It has no
 * logic, so callers fill and read the lists themselves.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;

namespace Game1.Graphics.Relation.Doc
{
    public class DocFile
    {
        //Pointers
        public List<int> PointerIndex = new List<int>();
        public List<DocPart> PointerType = new List<DocPart>();

        //_______________________________________________
        //-----Alignment

        public List<int> Alignments = new List<int>();


        //_______________________________________________
        //----Texts
        public List<String> texts = new List<String>();
        public List<int> TextStyle = new List<int>();

        //_______________________________________________
        //----Images
        public List<int> imageTexture = new List<int>();
        public List<Rectangle> imageSource = new List<Rectangle>();
        public List<int> imageScale = new List<int>();

        public List<int> TableWidth = new List<int>();
        public List<int> CellWidth = new List<int>(); 
    }
}
