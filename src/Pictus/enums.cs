namespace Pictus
{
    /// <summary>
    /// What the next click on the picture does.
    /// </summary>
    public enum enuMode { idle, SampleColor_ForceColor, SampleColor_Border, SampleColor_Fill, SampleColor_Transparent, Seeding }
    /// <summary>
    /// The state of the selection.
    /// </summary>
    public enum enuEdit { idle, Select, Hold, Move, reSize, RotatePt1, RotatePt2, Rotate_Spiral }
    /// <summary>
    /// The selection's corner handles, in the order of formPictus.lstEdit_Selection_Corners.
    /// </summary>
    public enum enuEdit_PullCorners { TL, TR, BL, BR, _numCorners }
    /// <summary>
    /// The selection's edge handles, in the order of formPictus.lstEdit_Selection_Edges.
    /// </summary>
    public enum enuEdit_PullEdges { Top, Right, Bottom, Left, _numEdges }
    public enum enuControlButtons { File, Edit, FloodFill, ForceColor }
}
