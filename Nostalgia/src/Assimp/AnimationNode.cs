namespace Assimp
{
using System.Collections.Generic;
using OpenTK;

    /// <summary>
    /// Represents one node in a bone hierarchy. Includes only the important stuff.
    /// </summary>
    internal class AnimationNode
    {
        // Parent node
        private AnimationNode parentNode;
        // Matrix in the given node
        private Matrix4 globalTransform;
        // Parent space matrix
        private Matrix4 localTransform;
        // Node's name
        private string name;
        // Animation channel corresponding to this node
        private int animationChannelIndex = -1;

        // Pretty simple - this array holds all the nodes that are children of this node in the bone hierarchy.
        private List<AnimationNode> childNodes = new List<AnimationNode>();

        /// <summary>
        /// Construct new node.
        /// </summary>
        /// <param name="name">Name of the node</param>
        internal AnimationNode(string name)
        {
            this.name = name;
        }

        public int AnimationChannelIndex
        {
            get
            {
                return animationChannelIndex;
            }

            set
            {
                animationChannelIndex = value;
            }
        }

        /// <summary>
        /// Root matrix
        /// </summary>
        public Matrix4 GlobalTransform
        {
            get
            {
                return globalTransform;
            }

            set
            {
                globalTransform = value;
            }
        }

        /// <summary>
        /// Parent space matrix
        /// </summary>
        public Matrix4 LocalTransform
        {
            get
            {
                return localTransform;
            }

            set
            {
                localTransform = value;
            }
        }

        /// <summary>
        /// Node name
        /// </summary>
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

        /// <summary>
        /// Children
        /// </summary>
        internal List<AnimationNode> ChildNodes
        {
            get
            {
                return childNodes;
            }

            set
            {
                childNodes = value;
            }
        }

        /// <summary>
        /// Parent node
        /// </summary>
        internal AnimationNode ParentNode
        {
            get
            {
                return parentNode;
            }

            set
            {
                parentNode = value;
            }
        }
    }
}
