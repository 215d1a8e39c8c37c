// Stand-in for spine-csharp's SkeletonData, Animation, Event and EventData: an animation's length and events come from
// Resources/Spine/<skeleton>.json ({"Attack": {"duration": 0.5, "events": {"Attack": 0.3}}}); an animation not
// listed there is blank art, 1 s long with no events.
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Spine
{
    public class SkeletonData
    {
        private readonly Dictionary<string, Animation> _animations = new Dictionary<string, Animation>();

        internal static SkeletonData Load(string name)
        {
            var data = new SkeletonData();
            var asset = string.IsNullOrEmpty(name) ? null : Resources.Load<TextAsset>("Spine/" + name);
            if (asset != null)
            {
                foreach (var property in JObject.Parse(asset.text).Properties())
                {
                    var animation = new Animation(property.Name, property.Value.Value<float>("duration"));
                    var events = property.Value["events"] as JObject;
                    if (events != null)
                    {
                        foreach (var e in events.Properties())
                        {
                            animation.Events.Add(new KeyValuePair<float, string>(e.Value.Value<float>(), e.Name));
                        }
                    }
                    data._animations[property.Name] = animation;
                }
            }
            return data;
        }

        public Animation FindAnimation(string animationName)
        {
            Animation animation;
            // spine-csharp's FindAnimation returns null for an unknown name; this one never does,
            // and keeps the animation it makes so that later calls get the same object.
            if (!_animations.TryGetValue(animationName, out animation))
            {
                animation = new Animation(animationName, 1);
                _animations[animationName] = animation;
            }
            return animation;
        }
    }

    public class Animation
    {
        internal readonly List<KeyValuePair<float, string>> Events = new List<KeyValuePair<float, string>>();

        public Animation(string name, float duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }

        public float Duration { get; private set; }
    }

    public class EventData
    {
        public EventData(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class Event
    {
        public Event(EventData data)
        {
            Data = data;
        }

        public EventData Data { get; private set; }

        public override string ToString()
        {
            return Data.Name;
        }
    }
}
