// Stand-in for Spine's skeleton data: the art is missing, so each animation is a duration and its events.
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
    public static class PlaceholderSkeletonData
    {
        public const float DefaultDuration = 0.5f;

        /// <summary>One line per animation: A("name", seconds, ("event name", time), ...),</summary>
        static readonly Dictionary<string, Animation> animations = new Animation[]
        {
            A("ass_ground_right_1", 1f, ("ground_ass_start_right_1_0", 0.1f), ("ground_ass_stop_right_1_0", 0.7f)),
            A("ass_ground_left_1", 1f, ("ground_ass_start_left_1_0", 0.1f), ("ground_ass_stop_left_1_0", 0.7f)),
            A("ass_jump_right_1", 1f, ("jump_ass_start_right_1_0", 0.1f), ("jump_ass_stop_right_1_0", 0.7f)),
            A("ass_jump_left_1", 1f, ("jump_ass_start_left_1_0", 0.1f), ("jump_ass_stop_left_1_0", 0.7f)),
        }.ToDictionary(a => a.Name);

        /// <summary>Bones that FindBone knows.</summary>
        public static readonly string[] BoneNames = { "root", "crosshair" };

        static Animation A(string name, float duration, params (string name, float time)[] events)
        {
            return new Animation { Name = name, Duration = duration, events = events.Select(e => new Event(e.time, new EventData(e.name))).ToArray() };
        }

        /// <summary>The animation of that name; an unlisted one lasts DefaultDuration and has no events.</summary>
        public static Animation FindAnimation(string name)
        {
            Animation animation;
            return animations.TryGetValue(name, out animation) ? animation : A(name, DefaultDuration);
        }
    }
}
