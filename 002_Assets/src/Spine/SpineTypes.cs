/*
 * Spine runtime enums for attachment kinds, blend modes, path constraint position, rotation and
 * spacing modes, and texture wrapping, plus interfaces for updatable objects, loading and
 * unloading atlas page textures, and timelines that apply to a skeleton between lastTime and time,
 * adding events to a list with an alpha weight.
 */
namespace Spine
{
    public enum AttachmentType
    {
        Region,
        Boundingbox,
        Mesh,
        Linkedmesh,
        Path
    }

    public enum BlendMode
    {
        normal,
        additive,
        multiply,
        screen
    }

    public interface IUpdatable
    {
        void Update();
    }

    public enum PositionMode
    {
        Fixed,
        Percent
    }

    public enum RotateMode
    {
        Tangent,
        Chain,
        ChainScale
    }

    public enum SpacingMode
    {
        Length,
        Fixed,
        Percent
    }

    public interface TextureLoader
    {
        void Load(AtlasPage page, string path);
        void Unload(object texture);
    }

    public enum TextureWrap
    {
        MirroredRepeat,
        ClampToEdge,
        Repeat
    }

    public interface Timeline
    {
        void Apply(Skeleton skeleton, float lastTime, float time, ExposedList<Event> events, float alpha);
    }
}
