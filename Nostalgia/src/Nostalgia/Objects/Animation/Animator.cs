using System;
using System.Collections.Generic;
using Assimp;
using OpenTK;

namespace Nostalgia.Objects.Animation
{
    /// <summary>
    /// Plays one animation of a scene on a copy of its node tree and gives each mesh its bone
    /// matrices. Matrices keep Assimp's layout (column vectors, translation in M14, M24, M34), as
    /// aiBone.OffsetMatrix does, so a node's global transform is its parent's times its own.
    /// </summary>
    public class Animator
    {
        /// <summary>
        /// The size of the boneMatrices array in the skinning shaders.
        /// </summary>
        public const int MaximumBonesPerMesh = 64;

        /// <summary>
        /// Ticks per second used when the file gives 0.
        /// </summary>
        private const double DefaultTicksPerSecond = 25.0;

        private readonly aiScene scene;
        private readonly AnimationNode rootNode;
        private readonly Dictionary<string, AnimationNode> nodesByName = new Dictionary<string, AnimationNode>();
        private aiAnimation animation;

        public Animator(aiScene scene, int animationIndex)
        {
            this.scene = scene;
            this.rootNode = this.CreateNodeTree(scene.RootNode, null);
            this.SetAnimationIndex(animationIndex);
        }

        /// <summary>
        /// The bone matrices of a node's mesh, in the mesh's bone order: each bone's offset matrix
        /// moves a vertex into the bone's space, the bone's animated global transform back out, and
        /// the inverse of the mesh node's global transform into the space the mesh is drawn in.
        /// </summary>
        /// <param name="node">The node the mesh hangs on.</param>
        /// <param name="meshIndex">The index of the mesh within the node's meshes.</param>
        public List<Matrix4> GetBoneMatrices(aiNode node, int meshIndex)
        {
            var mesh = this.scene.Meshes[Convert.ToInt32(node.Meshes[meshIndex])];
            var meshNodeInverse = Matrix4.Invert(this.nodesByName[node.Name].GlobalTransform);
            var matrices = new List<Matrix4>(mesh.NumBones);

            for (var boneIndex = 0; boneIndex < mesh.NumBones; boneIndex++)
            {
                var bone = mesh.Bones[boneIndex];
                AnimationNode boneNode;
                var boneGlobal = this.nodesByName.TryGetValue(bone.Name, out boneNode) ? boneNode.GlobalTransform : Matrix4.Identity;
                matrices.Add(meshNodeInverse * boneGlobal * bone.OffsetMatrix);
            }

            return matrices;
        }

        /// <summary>
        /// Switches to another animation of the scene; the index must be valid.
        /// </summary>
        public void SetAnimationIndex(int animationIndex)
        {
            this.animation = this.scene.Animations[animationIndex];

            foreach (var node in this.nodesByName.Values)
            {
                node.AnimationChannelIndex = -1;
                for (var channelIndex = 0; channelIndex < this.animation.Channels.Count; channelIndex++)
                {
                    if (this.animation.Channels[channelIndex].NodeName == node.Name)
                    {
                        node.AnimationChannelIndex = channelIndex;
                    }
                }
            }

            this.UpdateGlobalTransforms(this.rootNode, Matrix4.Identity);
        }

        /// <summary>
        /// Poses every animated node at the given time, looping over the animation's duration, and
        /// updates all global transforms.
        /// </summary>
        /// <param name="totalElapsedTime">The time in milliseconds since the animation started.</param>
        /// <param name="ticksPerSecond">The animation's ticks per second; 0 takes 25.</param>
        public void UpdateAnimation(long totalElapsedTime, double ticksPerSecond)
        {
            var ticks = totalElapsedTime / 1000.0 * (ticksPerSecond != 0.0 ? ticksPerSecond : DefaultTicksPerSecond);
            if (this.animation.Duration > 0.0)
            {
                ticks %= this.animation.Duration;
            }

            foreach (var node in this.nodesByName.Values)
            {
                if (node.AnimationChannelIndex != -1)
                {
                    var channel = this.animation.Channels[node.AnimationChannelIndex];
                    node.LocalTransform = Translation(InterpolateVector(channel.PositionKeys, ticks))
                                          * Rotation(InterpolateRotation(channel.RotationKeys, ticks))
                                          * Matrix4.Scale(InterpolateVector(channel.ScalingKeys, ticks));
                }
            }

            this.UpdateGlobalTransforms(this.rootNode, Matrix4.Identity);
        }

        /// <summary>
        /// The index of the last key at or before the time; 0 before the first key.
        /// </summary>
        private static int FindKey(int count, Func<int, double> keyTime, double ticks)
        {
            var index = 0;
            while (index + 1 < count && keyTime(index + 1) <= ticks)
            {
                index++;
            }
            return index;
        }

        private static float Factor(double from, double to, double ticks)
        {
            return to > from ? Convert.ToSingle(Math.Min(Math.Max((ticks - from) / (to - from), 0.0), 1.0)) : 0.0f;
        }

        private static Vector3 InterpolateVector(List<aiVectorKey> keys, double ticks)
        {
            var index = FindKey(keys.Count, i => keys[i].Time, ticks);
            var from = new Vector3(keys[index].Value.X, keys[index].Value.Y, keys[index].Value.Z);
            if (index + 1 >= keys.Count)
            {
                return from;
            }
            var to = new Vector3(keys[index + 1].Value.X, keys[index + 1].Value.Y, keys[index + 1].Value.Z);
            return Vector3.Lerp(from, to, Factor(keys[index].Time, keys[index + 1].Time, ticks));
        }

        private static Quaternion InterpolateRotation(List<aiQuatKey> keys, double ticks)
        {
            var index = FindKey(keys.Count, i => keys[i].Time, ticks);
            var from = new Quaternion(keys[index].Value.X, keys[index].Value.Y, keys[index].Value.Z, keys[index].Value.W);
            if (index + 1 >= keys.Count)
            {
                return from;
            }
            var to = new Quaternion(keys[index + 1].Value.X, keys[index + 1].Value.Y, keys[index + 1].Value.Z, keys[index + 1].Value.W);
            return Quaternion.Slerp(from, to, Factor(keys[index].Time, keys[index + 1].Time, ticks));
        }

        /// <summary>
        /// Rotation matrix of a unit quaternion for column vectors.
        /// </summary>
        private static Matrix4 Rotation(Quaternion q)
        {
            q.Normalize();
            return new Matrix4(
                1 - 2 * (q.Y * q.Y + q.Z * q.Z), 2 * (q.X * q.Y - q.W * q.Z), 2 * (q.X * q.Z + q.W * q.Y), 0,
                2 * (q.X * q.Y + q.W * q.Z), 1 - 2 * (q.X * q.X + q.Z * q.Z), 2 * (q.Y * q.Z - q.W * q.X), 0,
                2 * (q.X * q.Z - q.W * q.Y), 2 * (q.Y * q.Z + q.W * q.X), 1 - 2 * (q.X * q.X + q.Y * q.Y), 0,
                0, 0, 0, 1);
        }

        /// <summary>
        /// Translation matrix for column vectors.
        /// </summary>
        private static Matrix4 Translation(Vector3 t)
        {
            return new Matrix4(1, 0, 0, t.X, 0, 1, 0, t.Y, 0, 0, 1, t.Z, 0, 0, 0, 1);
        }

        private AnimationNode CreateNodeTree(aiNode node, AnimationNode parent)
        {
            var m = node.Transformation;
            var animationNode = new AnimationNode(node.Name)
            {
                ParentNode = parent,
                LocalTransform = new Matrix4(m.A1, m.A2, m.A3, m.A4, m.B1, m.B2, m.B3, m.B4, m.C1, m.C2, m.C3, m.C4, m.D1, m.D2, m.D3, m.D4)
            };
            this.nodesByName[node.Name] = animationNode;

            for (var index = 0; index < node.NumChildren; index++)
            {
                animationNode.ChildNodes.Add(this.CreateNodeTree(node.Children[index], animationNode));
            }

            return animationNode;
        }

        private void UpdateGlobalTransforms(AnimationNode node, Matrix4 parentTransform)
        {
            node.GlobalTransform = parentTransform * node.LocalTransform;
            foreach (var child in node.ChildNodes)
            {
                this.UpdateGlobalTransforms(child, node.GlobalTransform);
            }
        }
    }
}
