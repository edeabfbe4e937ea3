/*
 * Turns model files into cached AssimpModelData through one shared instance. Load reads a file
 * with a native importer using a fixed set of post-processing steps, converts its materials to
 * Direct3D9 extended materials, and builds mesh data for each source mesh plus a node tree over
 * them. The result is kept under the filename string. The importer is created on first use and
 * disposed when the Windows Forms application exits. Extension helpers build an open-file dialog
 * filter and pick loadable files out of a directory tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using SlimDX;
using SlimEngineAssimp;

namespace SlimEngine
{
	public class AssimpLoader
	{
		public class Cache : Dictionary<string, AssimpModelData> { }

		/// <summary>
		/// Post-processing applied to every file read. Triangulate matters here because
		/// AssimpMeshData copies exactly three indices per face. The others include conversion to
		/// left-handed coordinates, generated smooth normals and UVs, and flipped UVs and winding
		/// order.
		/// </summary>
		private static aiPostProcessSteps ppsteps = aiPostProcessSteps.aiProcess_CalcTangentSpace | aiPostProcessSteps.aiProcess_JoinIdenticalVertices | aiPostProcessSteps.aiProcess_MakeLeftHanded | aiPostProcessSteps.aiProcess_Triangulate |
			aiPostProcessSteps.aiProcess_GenSmoothNormals | aiPostProcessSteps.aiProcess_SplitLargeMeshes | aiPostProcessSteps.aiProcess_PreTransformVertices | aiPostProcessSteps.aiProcess_LimitBoneWeights |
			aiPostProcessSteps.aiProcess_ValidateDataStructure | aiPostProcessSteps.aiProcess_ImproveCacheLocality | aiPostProcessSteps.aiProcess_RemoveRedundantMaterials | aiPostProcessSteps.aiProcess_SortByPType |
			aiPostProcessSteps.aiProcess_FindDegenerates | aiPostProcessSteps.aiProcess_FindInvalidData | aiPostProcessSteps.aiProcess_GenUVCoords | aiPostProcessSteps.aiProcess_TransformUVCoords |
			aiPostProcessSteps.aiProcess_FindInstances | aiPostProcessSteps.aiProcess_OptimizeMeshes | aiPostProcessSteps.aiProcess_FlipUVs | aiPostProcessSteps.aiProcess_FlipWindingOrder;

		public static readonly AssimpLoader Instance = new AssimpLoader();

		/// <summary>
		/// Keyed by the exact filename string passed to Load, so differently written paths to one
		/// file become separate entries.
		/// </summary>
		private readonly AssimpLoader.Cache cache = new AssimpLoader.Cache();

		private AssimpLoader()
		{
		}

		private Importer importer;
		/// <summary>
		/// Creates the importer on first access and registers the exit handler at that moment,
		/// which is the only place the importer is disposed.
		/// </summary>
		private Importer Importer
		{
			get
			{
				if (importer == null)
				{
					importer = new Importer();
					System.Windows.Forms.Application.ApplicationExit += Application_ApplicationExit;
				}
				return importer;
			}
		}

		private void Application_ApplicationExit(object sender, EventArgs e)
		{
			if (importer != null)
			{
				importer.Dispose();
				importer = null;
			}
		}



        /// <summary>
        /// Lower-case extensions without the dot. CanLoad compares against them ignoring case, and
        /// the dialog filter lists them in this order.
        /// </summary>
        public static string[] SupportedExtensions = new string[] { 
            "dae",
            "blend",
            "3ds",
            "ase",
            "obj",
            "ply", 
            "dxf",
            "lwo",
            "lxo",
            "stl",
            "ac",
            "ms3d",
            "cob",
            "scn", 
            "smd",
            "vta",
            "mdl",
            "md2",
            "md3",
            "pk3",
            "mdc",
            "md5",
            "bvh",
            "csm",
            "x",
            "b3d",
            "q3d",
            "q3s",
            "irrmesh",
            "irr",
            "nff",
            "off",
            "raw",
            "ter",
            "mdl",
            "hmp",
            "ndo" };

		/// <summary>
		/// Builds a single-entry filter of the form "3D Models|*.dae;*.blend;...", with ";" placed
		/// only between extensions.
		/// </summary>
		public static string FileDialogFilterString
		{
			get
			{
				var sb = new StringBuilder();
				sb.Append("3D Models|");
				bool first = true;
				foreach (var extension in SupportedExtensions)
				{
					if (first)
						sb.Append("*.");
					else
						sb.Append(";*.");
					first = false;
					sb.Append(extension);
				}
				return sb.ToString();
			}
		}

		/// <summary>
		/// Recursively lists every file under dir and keeps those whose extension CanLoad accepts.
		/// Errors from Directory.GetFiles, such as a missing directory, reach the caller.
		/// </summary>
		public IList<string> FindModels(string dir)
		{
			var list = new List<string>();
			var files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
			foreach (var file in files)
			{
				if (CanLoad(file))
					list.Add(file);
			}
			return list;
		}

        private aiScene scene;
		/// <summary>
		/// Returns the cached data when present. Otherwise it reads the scene; when the importer
		/// yields no scene it returns null and caches nothing. The scene field holds only the
		/// current import and is disposed once its contents have been converted.
		/// </summary>
		public AssimpModelData Load(string filename)
		{
			if (cache.ContainsKey(filename))
				return cache[filename];

            scene = Importer.ReadFile(filename, ppsteps);

			if (scene != null)
			{
				// Applied to positions only; normals are copied unscaled when the mesh data is
				// built.
				var scaling = DetermineScaling(filename);
				SlimDX.Direct3D9.ExtendedMaterial[] materials;
				ReadMaterials(filename, scene.mMaterials, out materials);

                IList<AssimpMeshData> meshes = new List<AssimpMeshData>();
                foreach (aiMesh msh in scene.mMeshes)
                {
                    // Line and point meshes get a null placeholder instead of being skipped, so
                    // list positions still match the scene mesh indices that nodes refer to.
                    // AssimpNode drops the nulls.
                    if (msh.mPrimitiveTypes == aiPrimitiveType.aiPrimitiveType_LINE || msh.mPrimitiveTypes == aiPrimitiveType.aiPrimitiveType_POINT)
                    {
                        meshes.Add(null);
                    }
                    else
                    {
                        // The material index selects from the array built by ReadMaterials, which
                        // has one entry per scene material in scene order.
                        meshes.Add(new AssimpMeshData(msh, materials[msh.mMaterialIndex], scaling));
                    }
                }

                AssimpNode node = new AssimpNode(scene.mRootNode, meshes, materials);

                var data = new AssimpModelData(filename, node);
				cache[filename] = data;

				// Disposed only after materials, meshes and nodes have been copied into managed
				// objects.
				scene.Dispose();
				return data;
			}
			return null;
		}

		



		/// <summary>
		/// For a ".dae" extension, reads the meter attribute of COLLADA/asset/unit as the scale,
		/// e.g. meter="0.01" gives 0.01. Any failure while loading the XML, finding the element or
		/// parsing falls back to 1. The comparison is case-sensitive, so ".DAE" takes the else
		/// branch and also gets 1.
		/// </summary>
		private float DetermineScaling(string filename)
		{
			float scaling;
			if (Path.GetExtension(filename) == ".dae")
			{
				// Load Collada file
				try
				{
					var doc = new System.Xml.XmlDocument();
					doc.Load(filename);
					var unitElement = doc["COLLADA"]["asset"]["unit"];
					var meterStr = unitElement.Attributes["meter"].Value;
					// Invariant culture makes a decimal point parse the same under any system
					// locale.
					scaling = float.Parse(meterStr, System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
				}
				catch
				{
					scaling = 1.0f;
				}
			}
			else
			{
				// Everything else is fine
				return 1;
			}

			return scaling;
		}

		/// <summary>
		/// Produces one ExtendedMaterial per scene material, in the same order. It copies the four
		/// colours and uses shininess as the specular power. TextureFileName stays unset unless the
		/// first diffuse texture is named, and is kept as written in the file; AssimpModel later
		/// resolves it against the model directory.
		/// </summary>
		private void ReadMaterials(string modelFilename, aiMaterialVector materials, out SlimDX.Direct3D9.ExtendedMaterial[] dxMaterials)
		{
			var matCount = materials.Count;
			dxMaterials = new SlimDX.Direct3D9.ExtendedMaterial[matCount];
			for (int i = 0; i < matCount; i++)
			{
				var material = materials[i];
				SlimDX.Direct3D9.ExtendedMaterial extMat = new SlimDX.Direct3D9.ExtendedMaterial();
				extMat.MaterialD3D = new SlimDX.Direct3D9.Material()
				{
					Ambient = AssimpUtility.ToColor(material.Ambient),
					Diffuse = AssimpUtility.ToColor(material.Diffuse),
					Emissive = AssimpUtility.ToColor(material.Emissive),
					Specular = AssimpUtility.ToColor(material.Specular),
					Power = material.Shininess
				};
				if (!string.IsNullOrEmpty(material.TextureDiffuse0))
				{
					extMat.TextureFileName = material.TextureDiffuse0;
				}
				dxMaterials[i] = extMat;
			}
		}




		/// <summary>
		/// True when the file's extension, without its dot and ignoring case, equals one of
		/// SupportedExtensions. A name with no extension or only a dot never matches. For
		/// "chair.OBJ" the extension ".OBJ" becomes "obj" and matches.
		/// </summary>
		public bool CanLoad(string file)
		{
			foreach (var extension in SupportedExtensions)
			{
				var ext = Path.GetExtension(file);
				if (ext.Length < 2)
					continue;
				if (extension.ToLowerInvariant() == ext.ToLowerInvariant().Substring(1))
					return true;
			}
			return false;
		}
	}
}
