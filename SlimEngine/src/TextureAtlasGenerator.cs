using System;
using System.Drawing;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SlimEngine {
	/// <summary>
	/// Tool that collects many textures into a single big one and remembers their relations.
	/// </summary>
	public class TextureAtlasGenerator {
		public enum Error {
			OK,
			AtlasTooLarge,
		}

		public class InsertedImage {
			public Image Img;
			public string RelativeFilename;
			public Size Size { get { return Img.Size; }}
			public float XRepetition { get; set; }
			public float YRepetition { get; set; }

			public InsertedImage(Image img, string relFN, float xrep, float yrep) {
				Img = img;
				RelativeFilename = relFN;
				XRepetition = xrep;
				YRepetition = yrep;
			}
		}

		/// <summary>
		/// Images are sorted in place by width plus height, largest first, before being placed into
		/// a tree covering the maximum atlas size.
		/// </summary>
		public static Node Pack(List<InsertedImage> images, Size MaximumAtlasSize, out Image atlas, out Error errorCode) {	
			atlas = null;
			errorCode = Error.OK;

			Node tree = new Node();
			tree.rect.Size = MaximumAtlasSize;

			images.Sort(new ImageComparer());

			Size origSize = Size.Empty, newSize = Size.Empty;

			foreach(InsertedImage img in images) {
				origSize = newSize;
				// newSize from the previous insert becomes the running bounds for this one.
				Node theChild = tree.Insert(img, ref origSize, out newSize);

				// One image that finds no free slot fails the whole pack and no atlas is produced.
				if(theChild == null) {
					errorCode = Error.AtlasTooLarge;
					return null;
				}

				theChild.Img = img;
			}

			IList<Node> allNodes = tree.GetAllNodesFlat();

			Size allImagesSize = Size.Empty;
			// The root rectangle is cleared so it does not count towards the used bounds computed
			// next.
			tree.rect = Rectangle.Empty;
			foreach(Node n in allNodes)
				if(n.Img != null) {// only leaves that contain any image
					if(n.rect.Right > allImagesSize.Width) allImagesSize.Width = n.rect.Right;
					if(n.rect.Bottom > allImagesSize.Height) allImagesSize.Height = n.rect.Bottom;
				}

			if(allImagesSize.Width > MaximumAtlasSize.Width ||
				allImagesSize.Height > MaximumAtlasSize.Height) {
				errorCode = Error.AtlasTooLarge;
				return null;
			}

			// With no images, or images of zero area, there is no atlas and null is returned with
			// code OK.
			if(allImagesSize.Width*allImagesSize.Height == 0) return null;
			atlas = new Bitmap(allImagesSize.Width, allImagesSize.Height);

			// Each image is drawn stretched to its node rectangle, which equals the image size for
			// leaves holding images.
			using(Graphics g = Graphics.FromImage(atlas))
				foreach(Node n in allNodes) if(n.Img != null)
						g.DrawImage(n.Img.Img, n.rect);

			return tree;
		}

		[Serializable]public class Node {
			public Rectangle rect;
			public Node[] Children = new Node[] { null, null };

			/// <summary>
			/// The image itself is not serialized; ImageSize and ImageFilename hold what is kept of
			/// it.
			/// </summary>
			[NonSerialized] [XmlIgnore] InsertedImage img;

			public Size ImageSize;
			public string ImageFilename;

			public InsertedImage Img { get { return img; } 
				set  { img = value;
				// Setting null throws, since the size is read from the value.
				ImageSize = img.Size; ImageFilename = value.RelativeFilename; }}

			[XmlIgnore]public bool ContainsImage { get { return ! string.IsNullOrEmpty(ImageFilename);}}

			bool IsLeaf {
				get { return Children[0] == null && Children[1] == null; }
			}

			/// <summary>
			/// Deep copy used so a trial insertion into a child can be discarded without changing
			/// the tree.
			/// </summary>
			static Node CloneSubtree(Node n) {
				if(n == null) return null;
				return new Node {
					Children = new Node[] { CloneSubtree(n.Children[0]), CloneSubtree(n.Children[1])},
					img = n.img,
					rect = n.rect,
					ImageFilename = n.ImageFilename,
					ImageSize = n.ImageSize
				};
			}

			enum Containment {
				DoesntFit = 0,
				FitsButWastes,
				FitsPerfectly,
			}

			Containment GetContainmentStatus(InsertedImage img) {
				// does it even fit?
				if(rect.Width < img.Size.Width || rect.Height < img.Size.Height)
					return Containment.DoesntFit;

				// does it fit without wasting a pix?
				if(rect.Width == img.Size.Width && img.Size.Height == rect.Height)
					return Containment.FitsPerfectly;

				return Containment.FitsButWastes;
			}
			static Size Max(Size a, Size b) {
				return new Size(Math.Max(a.Width, b.Width), Math.Max(a.Height, b.Height));
			}

			/// <summary>
			/// Tries to inser the image of rectangle "rect" into this node or the subtree
			/// </summary>
			/// <param name="img">The inserted image data</param>
			/// <param name="previousMaxDimensions">Total dimensions of the image before insertion.</param>
			/// <param name="newMaxDimensions">Output: Newly calculated total dimensions of the image after insertion.</param>
			/// <returns>null if not possible, otherwise the child node where the insert has been performed.</returns>
			public Node Insert(InsertedImage img, ref Size previousMaxDimensions, out Size newMaxDimensions) {
				if(!IsLeaf) {
					int first, second;
					first = 0; second = 1;
					
					// try inserting in copies of both children
					Size[] dims = new Size[2];
					// Both children are tried on copies; only the chosen copy replaces its
					// original, so the other attempt leaves no trace.
					Node[] children = new Node[] { CloneSubtree(Children[first]), CloneSubtree(Children[second]) };
					Node[] insertedChild = new Node[2];

					insertedChild[0] = children[0].Insert(img, ref previousMaxDimensions, out dims[0]);
					insertedChild[1] = children[1].Insert(img, ref previousMaxDimensions, out dims[1]);

					// The branch whose resulting bounds have the smaller longer side wins; on a
					// tie the second child is taken. A failed branch reports int.MaxValue and so
					// loses unless both fail.
					float s1 = Math.Max(dims[0].Width, dims[0].Height), s2 = Math.Max(dims[1].Width, dims[1].Height);
					int taken; 
					if(s1 < s2) taken = 0; else taken = 1;

					Children[taken] = children[taken];
					newMaxDimensions = dims[taken];

					// keep the child giving the smaller total dimensions
					return insertedChild[taken];
				}

				// disqualifies itself from the search by setting max dims as infinite
				newMaxDimensions = new Size(int.MaxValue, int.MaxValue);

				// already has an image inserted
				if(this.img != null) return null;

				// try inserting here
				Containment cont = GetContainmentStatus(img);
				if(cont == Containment.DoesntFit) return null;
				
				// fits perfectly, insert
				if(cont == Containment.FitsPerfectly) {
					// Bounds grow to include this node's bottom-right corner, e.g. prior 100x50
					// and a node ending at 64,80 give 100x80.
					newMaxDimensions = Max(new Size(rect.Right, rect.Bottom), previousMaxDimensions);
					return this;
				}

				// no image inserted, but contains a subrect of acceptable size
				Children[0] = new Node();
				Children[1] = new Node();

				int remainingHSpace = rect.Width - img.Size.Width;
				int remainingVSpace = rect.Height - img.Size.Height;

				// split to the side with better utilization
				if(remainingHSpace > remainingVSpace) {
					Children[0].rect = new Rectangle(rect.Left, rect.Top, img.Size.Width, rect.Height);
					Children[1].rect = new Rectangle(rect.Left+img.Size.Width, rect.Top, rect.Width-img.Size.Width, rect.Height);
				} else {
					Children[0].rect = new Rectangle(rect.Left, rect.Top, rect.Width, img.Size.Height);
					Children[1].rect = new Rectangle(rect.Left, rect.Top+img.Size.Height, rect.Width, rect.Height-img.Size.Height);
				}

				// The first child has one dimension equal to the image, so a second split there
				// ends in a perfect fit.
				return Children[0].Insert(img, ref previousMaxDimensions, out newMaxDimensions);
			}

			public IList<Node> GetAllNodesFlat() {
				List<Node> res = new List<Node>();
				GetAllNodesFlat(res);
				return res;
			}
			void GetAllNodesFlat(IList<Node> list) {
				// Pre-order: a node precedes its children in the list.
				list.Add(this);
				foreach(Node ch in Children)
					if(ch != null) ch.GetAllNodesFlat(list);
			}
		}

		class ImageComparer : IComparer<InsertedImage>
		{
			/// <summary>
			/// The parameters are swapped on purpose so the sort is descending.
			/// </summary>
			public int Compare(InsertedImage y, InsertedImage x)
			{
				return (x.Size.Width + x.Size.Height).CompareTo(y.Size.Width + y.Size.Height);
  			}
		}
	}
}
