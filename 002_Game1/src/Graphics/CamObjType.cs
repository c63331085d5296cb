/*
 * Names kinds of camera objects; NotSet is zero, so it is the default.
 */
namespace Game1.Graphics
{
    public enum CamObjType
    {
        NotSet,
        Point,
        Parent,
        Sprite,
        DocImage,
        DocText,
        TextSting,
        TextArea,
        TextBox
    }
}
