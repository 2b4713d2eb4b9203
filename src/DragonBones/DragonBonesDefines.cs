/*
 * Declares the shared contracts and enums for a skeletal-animation runtime. They cover a generic
 * string-keyed listener delegate and event dispatcher, the interface through which objects join
 * and leave a WorldClock and receive elapsed time, and the display interface exposing an armature
 * and its animation.
 */
namespace DragonBones
{
    /// <summary>
    /// Listeners receive the event type string along with the payload, so one handler can serve
    /// several types.
    /// </summary>
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    public interface IAnimateble
    {
        /// <summary>
        /// _onAdd receives the WorldClock the object joins, _onRemove takes nothing, and
        /// AdvanceTime receives the elapsed time as a float.
        /// </summary>
        void _onAdd(WorldClock value);
        void _onRemove();
        void AdvanceTime(float passedTime);
    }

    public interface IArmatureDisplay
    {
        void _onClear();
        Armature armature { get; }
        Animation animation { get; }
    }

    public interface IEventDispatcher<T>
    {
        void _onClear();
        bool HasEventListener(string type);
        void AddEventListener(string type, ListenerDelegate<T> listener);
        void RemoveEventListener(string type, ListenerDelegate<T> listener);
        void DispatchEvent(string type, T eventObject);
    }

    public enum ActionType
    {
        Play = 0,
        Stop = 1,
        GotoAndPlay = 2,
        GotoAndStop = 3,
        FadeIn = 4,
        FadeOut = 5,
    }

    public enum AnimationFadeOutMode
    {
        None = 0,
        SameLayer = 1,
        SameGroup = 2,
        SameLayerAndGroup = 3,
        All = 4,
    }

    public enum ArmatureType
    {
        Armature = 0,
        MovieClip = 1,
        Stage = 2,
    }

    public enum BlendMode
    {
        Normal = 0,
        Add = 1,
        Alpha = 2,
        Darken = 3,
        Difference = 4,
        Erase = 5,
        HardLight = 6,
        Invert = 7,
        Layer = 8,
        Lighten = 9,
        Multiply = 10,
        Overlay = 11,
        Screen = 12,
        Subtract = 13,
    }

    public enum BoneTransformDirty
    {
        None = 0,
        Self = 1,
        All = 2,
    }

    public enum DisplayType
    {
        Image = 0,
        Armature = 1,
        Mesh = 2,
    }

    /// <summary>
    /// Starts at 10, so 0 is no named event type.
    /// </summary>
    public enum EventType
    {
        Frame = 10,
        Sound = 11,
    }

    public enum ExtensionType
    {
        /// <summary>
        /// FFD stands alone at 0, while the filter kinds run from 10 to 16.
        /// </summary>
        FFD = 0,
        AdjustColor = 10,
        BevelFilter = 11,
        BlurFilter = 12,
        DropShadowFilter = 13,
        GlowFilter = 14,
        GradientBevelFilter = 15,
        GradientGlowFilter = 16,
    }

    public enum TweenType
    {
        None = 0,
        Once = 1,
        Always = 2,
    }
}
