// Stand-in for spine-csharp's Skeleton, Bone, Skin, AtlasPage and attachments: they hold the tint and skin the scripts
// set. The art is blank, so every bone sits at the skeleton's origin.
using System.Collections.Generic;

namespace Spine
{
    public class Skeleton
    {
        public float r = 1, g = 1, b = 1, a = 1;

        private readonly Dictionary<string, Bone> _bones = new Dictionary<string, Bone>();

        public Skin Skin { get; private set; }

        public float R { get { return r; } set { r = value; } }
        public float G { get { return g; } set { g = value; } }
        public float B { get { return b; } set { b = value; } }
        public float A { get { return a; } set { a = value; } }

        public void SetSkin(string skinName)
        {
            // Any name gets a new Skin here; spine-csharp throws for a skin its data lacks.
            Skin = new Skin(skinName);
        }

        public Bone FindBone(string boneName)
        {
            Bone bone;
            // An unknown name makes and keeps a Bone here, where spine-csharp returns null.
            if (!_bones.TryGetValue(boneName, out bone))
            {
                bone = new Bone(boneName);
                _bones[boneName] = bone;
            }
            return bone;
        }
    }

    public class Bone
    {
        public float worldX, worldY;

        public Bone(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }

        public float WorldX
        {
            get { return worldX; }
        }
    }

    public class Skin
    {
        public Skin(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public class AtlasPage
    {
    }

    public abstract class Attachment
    {
    }

    public class RegionAttachment : Attachment
    {
    }

    public class MeshAttachment : Attachment
    {
    }

    public class SkinnedMeshAttachment : Attachment
    {
    }

    public class BoundingBoxAttachment : Attachment
    {
    }
}
