/*
 * Builds a shape library from image files in a "KscadImages" folder one level above the running
 * assembly. Initialize first calls GetEmfFileList, which scans that folder and its direct
 * subfolders, converts raster images to .emf files and fills the shared static EmfFileList and ht.
 * CreateResourceDll then packs every listed file into a freshly compiled MetaResource.dll, which
 * is loaded once. Each folder in ht is registered as a library and each file as a shape type whose
 * factory reads its image from that assembly. KR turns folder and file names into English or
 * Chinese display text.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Drawing.Printing;
using System.Xml;
using Fenviria.NShape.Advanced;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Specialized;
using System.Resources;
using Microsoft.CSharp;


namespace Fenviria.NShape.MetaShapes
{
	/// <summary>
	/// Its static state is filled by GetEmfFileList and read by CreateResourceDll and Initialize,
	/// so those calls must run in that order.
	/// </summary>
	public static class NShapeLibraryInitializer
	{
		/// The namespace that the ShapeTypes are in
		private static string namespaceName = "UserDefined";
		/// The path containning all of the EMF files to register
		private static string EmfDirPath = String.Empty;
		/// The location of the final resources library
		private static string MetaResourceDll = String.Empty;
		/// <summary>
		/// Shape factories read their images from this assembly by the name GetResourceName gives.
		/// It is loaded only while null, so a later Initialize rebuilds the file but keeps the
		/// assembly loaded first.
		/// </summary>
		public static Assembly MetaResourceDllAssembly = null;
		/// <summary>
		/// Full paths of every listed .emf or .wmf file, in order found and without duplicates;
		/// this is the set packed into the resource assembly.
		/// </summary>
		public static List<string> EmfFileList = new List<string>();//EMF文件列表
		/// <summary>
		/// Maps a folder name to its List&lt;string&gt; of file paths, in insertion order: the root
		/// folder first under namespaceName, then the subfolders sorted.
		/// </summary>
		public static OrderedDictionary ht = new OrderedDictionary();//目录下的文件列表
		/// <summary>
		/// Orders the subfolder DirectoryInfo objects by their ToString text, using
		/// culture-sensitive string.CompareTo.
		/// </summary>
		public class DirComparer : IComparer
		{
			public int Compare(object x, object y)
			{ // 实际比较
				return (x.ToString()).CompareTo(y.ToString());
			}
		}

		/// <summary>
		/// Passed with every library registration in Initialize.
		/// </summary>
		private const int preferredRepositoryVersion = 5;
		
		public static void Initialize(IRegistrar registrar)
		{
			if (registrar == null)
				throw new ArgumentNullException("Fenviria.NShape.MetaShapes Initialize Error");
			//将目录路径设置为此代码工程目录之下的"KscadImages"目录中
			// The image folder is a sibling "KscadImages" directory one level above this
			// assembly's directory.
			EmfDirPath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "..\\KscadImages");
			// False means the folder is missing or held no usable file, so nothing is registered.
			if (GetEmfFileList() == false)
				return;
			
			if (EmfFileList.Count == 0)
				return;

			//生成目录下的图片解析代码
			MetaResourceDll = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "MetaResource.dll");
			// The assembly is rebuilt on each run so it matches the current files. If the old file
			// cannot be deleted, the exception is swallowed and the existing assembly is loaded
			// below.
			if (File.Exists(MetaResourceDll))
			{ 
				try
				{
					File.Delete(MetaResourceDll);
					if (CreateResourceDll() == false)
						return;
				}
				catch
				{
				}
			}
			else
			{ 
				 if(CreateResourceDll() == false)
					 return;
			}
			//生成动态连接库
			if (NShapeLibraryInitializer.MetaResourceDllAssembly == null)
				MetaResourceDllAssembly = System.Reflection.Assembly.LoadFile(MetaResourceDll);

			//注册
			string dirName;//文件夹的出处

			List<string> sFileList;
			string controlPointFile;
			//eMF图片注册Library
			foreach (DictionaryEntry list in ht)
			{
				{
					// The folder name becomes the library name and the category of every shape
					// type registered under it.
					dirName = list.Key.ToString();
					sFileList = list.Value as List<string>;
					registrar.RegisterLibrary(KR.Get(dirName), preferredRepositoryVersion);//创建目录下的库
					foreach (string file in sFileList)
					{
						// For a hypothetical "Water\pump.emf", emfName is "pump" and emfNameAndExt
						// is "Water.pump.emf".
						string emfName = Path.GetFileNameWithoutExtension(file);
						string emfNameAndExt = GetResourceName(file);
						// The side file holds the full name plus ".xml", e.g. "pump.emf.xml". A
						// raster source such as "pump.png" is listed as "pump.emf", so its control
						// points must sit in "pump.emf.xml".
						controlPointFile = file + ".xml";
						List<VarControlPoint> controlPointList = GetControlPointList(controlPointFile);
						// These locals are declared inside the loop body, so each delegate
						// captures its own file's values and not the last file's.
						try
						{
							// A missing or unreadable XML file yields null, and a file with no
							// shapes yields an empty list; both give a fixed image without control
							// points.
							if (controlPointList == null || controlPointList.Count == 0)
							{
								// Contains is case-sensitive and checks the whole path, so a
								// folder named with "NoText" also selects the no-caption shape for
								// all its files.
								if (file.Contains("NoText")) //不可选择文本
								{
									CreateShapeDelegate NewShapeDel = delegate (ShapeType shapeType, Template t)
									{
										MetaNoCaptionVectorImage si = MetaNoCaptionVectorImage.CreateInstance(
												shapeType, t, emfNameAndExt, MetaResourceDllAssembly);
										si.Text = emfName;
										return (si);
									};

									registrar.RegisterShapeType(new ShapeType(KR.Get(emfName), KR.Get(dirName),(ResourceString)(KR.Get(dirName)),
																NewShapeDel, MetaImageNoCaptionShape.GetPropertyDefinitions));
								}
								else
								{
									CreateShapeDelegate NewShapeDel = delegate(ShapeType shapeType, Template t)
									{
										MetaVectorImage si = MetaVectorImage.CreateInstance(
												shapeType, t, emfNameAndExt, MetaResourceDllAssembly);
										si.Text = emfName;
										return (si);
									};

									registrar.RegisterShapeType(new ShapeType(KR.Get(emfName), KR.Get(dirName),(ResourceString)(KR.Get(dirName)),
																NewShapeDel, MetaImageBasedShape.GetPropertyDefinitions));
								}
							}
							else
							{
								// With control points present, the shape gets the point list,
								// whose coordinates are percentages of the drawing size.
								CreateShapeDelegate NewShapeDel = delegate(ShapeType shapeType, Template t)
								{
									VarVectorImage si = VarVectorImage.CreateInstance(
											shapeType, t, emfNameAndExt, MetaResourceDllAssembly,controlPointList);
									si.Text = emfName;
									return (si);
								};

								registrar.RegisterShapeType(new ShapeType(KR.Get(emfName), KR.Get(dirName), (ResourceString)(KR.Get(dirName)),
															NewShapeDel, VarImageBasedShape.GetPropertyDefinitions));
							}
						}
						catch (ArgumentException)
						{ //处理注册名称启数字开头非字母数字
						}
					}
				}
			}
		}

		/// <summary>
		/// The raster formats that ImageToEmf converts; .jpeg is not included.
		/// </summary>
		private static bool isValidImageType(string file)
			{
				string strExt;
				strExt = Path.GetExtension(file).ToLower();
					switch (strExt)
					{//这里定义存储所支持的格式
						case ".jpg":
							return true;
						case ".png":
							return true;
						case ".bmp":
							return true;
						case ".gif":
							return true;
						default:
							return false;
					}
			}

		/// <summary>
		/// The name an image is packed and loaded under: its folder and file name, e.g.
		/// "Water.pump.emf", so same-named files in different folders stay apart.
		/// </summary>
		private static string GetResourceName(string file)
		{
			// Uses only the parent folder's own name, not its full path.
			return Path.GetFileName(Path.GetDirectoryName(file)) + "." + Path.GetFileName(file);
		}

		/// <summary>
		/// Accepted files are the raster types above plus .wmf and .emf, which are listed as they
		/// are.
		/// </summary>
		private static bool isValidFileType(string file)
		{
			string strExt;
			strExt = Path.GetExtension(file).ToLower();
				switch (strExt)
				{//这里定义存储所支持的格式
					case ".jpg":
						return true;
					case ".png":
						return true;
					case ".bmp":
						return true;
					case ".gif":
						return true;
					case ".wmf":
						return true;
				    case ".emf":
						return true;
					default:
						return false;
				}
		}

		/// <summary>
		/// Returns false only when the provider lacks resource support or an exception is thrown.
		/// </summary>
		public static bool CreateResourceDll()
		{
			try
			{
				//Need a CodeDom compiler
				using (CSharpCodeProvider code = new CSharpCodeProvider())
				{
					//Basic options
					CompilerParameters cp = new CompilerParameters();
					string ResourcesIcoPath = "";
					if (File.Exists(ResourcesIcoPath))
					{
						cp.CompilerOptions = "/target:winexe" + " /win32icon:\"" + ResourcesIcoPath + "\"";
					}
					else
						cp.CompilerOptions = "/target:winexe";

					//Make a .resources file with the image files
					string resfile = MetaResourceDll.Replace(".dll", ".resources");
					// FileMode.CreateNew throws when the file exists, so any old copy is deleted
					// first.
					if (File.Exists(resfile))
						File.Delete(resfile);

					List<Image> images = new List<Image>();
					using (FileStream myfileout = new FileStream(resfile, FileMode.CreateNew))
					{
						using (ResourceWriter writer = new ResourceWriter(myfileout))
						{
							foreach (string file in EmfFileList)
							{
								if (File.Exists(file))
								{
									// Image.FromFile keeps the file open until the image is
									// disposed.
									Image img = Image.FromFile(file);
									images.Add(img);
									string fileIDName = GetResourceName(file);
									writer.AddResource(fileIDName, img);
								}
							}
						}
					}
					// The writer serialises the images when it is disposed, so they are released
					// only after it.
					foreach (Image img in images)
						img.Dispose();

					if (code.Supports(GeneratorSupport.Resources)==false)
					{
						return false;
					}
					cp.EmbeddedResources.Add(resfile);
					foreach (string file in EmfFileList)
					{
						if (File.Exists(file))
						{
							// The "path,name" form embeds the raw file under its folder-qualified
							// name, the name the shapes load by.
							cp.EmbeddedResources.Add(file + "," + GetResourceName(file));
						}
					}
					// The source is a fixed stub with an empty Main.
					string sCode = "using System; namespace MetaResource { class Hello { static void Main() {} } }";
					cp.OutputAssembly = MetaResourceDll;
                    cp.GenerateExecutable = true;

                    cp.IncludeDebugInformation = false;
                    cp.GenerateInMemory = false;

                    cp.ReferencedAssemblies.Add("System.dll");
                    cp.ReferencedAssemblies.Add("System.Data.dll");
                    cp.ReferencedAssemblies.Add("System.Deployment.dll");
                    cp.ReferencedAssemblies.Add("System.Drawing.dll");
                    cp.ReferencedAssemblies.Add("System.Windows.Forms.dll");
                    cp.ReferencedAssemblies.Add("System.Xml.dll");
                    // This later value is the one used, so the output is a library.
                    cp.GenerateExecutable = false;
                    cp.TreatWarningsAsErrors = false;
                    code.CompileAssemblyFromSource(cp, sCode);//将sCode代码编译成MetaResourceDll程序集
                    // Compile errors are not acted on; true is still returned.

					return true;
				}
			}
			catch (Exception)
			{ //解释器无具体反馈，不做处理
				return false;
			}
		}

		public static bool ImageToEmf(string imageFileName)
		{
			// E.g. "Water\pump.png" becomes "Water\pump.emf", in the same folder.
			string emfFileName = Path.Combine(Path.GetDirectoryName(imageFileName), Path.GetFileNameWithoutExtension(imageFileName) + ".emf");
			if (File.Exists(emfFileName))
			{	try
				{
					File.Delete(emfFileName);
				}
				catch
				{
					// Returning true makes GetEmfFileList list the existing .emf file as it is.
					return true;
				}
			}
			Graphics g = null;
			Graphics g2 = null;
			Metafile mf = null;
			try
			{
				PrintDocument printDoc = new PrintDocument();
				// The metafile below takes its reference device context from the printer's
				// measurement graphics, so any failure to get it returns false.
				g = printDoc.PrinterSettings.CreateMeasurementGraphics();
				// Get the device context from the graphics object 
				IntPtr hdc = g.GetHdc();
				// Create a metafile from the DC 
				mf = new Metafile(emfFileName, hdc, EmfType.EmfPlusOnly);
				// Create another graphics object based on the metafile 
				g2 = Graphics.FromImage(mf);
				// Render the image
				using (Image image = Image.FromFile(imageFileName))
					g2.DrawImage(image, 0, 0);
			}
			catch (Exception)
			{
				return false;
			}
			finally
			{
				// Clean everything up
				if (g2 != null) g2.Dispose();
				// The metafile is disposed only after its graphics object and the released HDC,
				// which ends the recording and writes the file.
				if (g != null) g.ReleaseHdc();
				if (mf != null) mf.Dispose();
			}
			return true;
		}

		/// <summary>
		/// Returns true when at least one file was listed. Only the root folder and its direct
		/// subfolders are scanned.
		/// </summary>
		public static bool GetEmfFileList()
		{
			EmfFileList.Clear();
			ht.Clear();
			bool bResult = false;

			//下一级目录全部处理
			if (Directory.Exists(EmfDirPath) == false)
			{
				return false;
			}
			DirectoryInfo dirInfo = new DirectoryInfo(EmfDirPath);
			List<string> eachDirFileList = new List<string>();

			FileInfo[] fileInfos = dirInfo.GetFiles();
			foreach (FileInfo fileinfo in fileInfos)
			{//当前目录下的文件
				if (isValidFileType(fileinfo.FullName))
				{
					if (isValidImageType(fileinfo.FullName))
					{//需要转化为emf文件
						// If a folder holds both "pump.png" and "pump.emf", the .emf is rewritten
						// from the .png, and the Contains checks keep one entry for either file
						// order.
						if (ImageToEmf(fileinfo.FullName))
						{
							string sEmfFile = Path.Combine(Path.GetDirectoryName(fileinfo.FullName), Path.GetFileNameWithoutExtension(fileinfo.FullName) + ".emf");
							if (!EmfFileList.Contains(sEmfFile))
							{
								EmfFileList.Add(sEmfFile);
							}
							if (!eachDirFileList.Contains(sEmfFile))
							{ //添加当前目录的文件
								eachDirFileList.Add(sEmfFile);
							}
							bResult = true;
						}
					}
					else
					{
						if (!EmfFileList.Contains(fileinfo.FullName))
						{
							EmfFileList.Add(fileinfo.FullName);
						}
						if (!eachDirFileList.Contains(fileinfo.FullName))
						{ //添加当前目录的文件
							eachDirFileList.Add(fileinfo.FullName);
						}
						bResult = true;
					}
				}
			}
			// A root folder with no usable files gets no entry, so no empty library is registered.
			if (eachDirFileList.Count > 0)
			{//先添加EmfDirPath命名空间的文件
				ht.Add(namespaceName, eachDirFileList);
			}
			List<string> subDirFileList;

			ArrayList sortedDirs = new ArrayList(dirInfo.GetDirectories());
			if (sortedDirs.Count > 0)
			{
				sortedDirs.Sort(new DirComparer());
				for (int i = 0; i < sortedDirs.Count; i++)
				{
					subDirFileList = new List<string>();
					DirectoryInfo di = sortedDirs[i] as DirectoryInfo; // 下一级目录

					foreach (FileInfo fileinfo in di.GetFiles())
					{//当前目录下的文件
						if (isValidFileType(fileinfo.FullName))
						{
							if (isValidImageType(fileinfo.FullName))
							{//需要转化为emf文件
								if (ImageToEmf(fileinfo.FullName))
								{
									string sEmfFile = Path.Combine(Path.GetDirectoryName(fileinfo.FullName), Path.GetFileNameWithoutExtension(fileinfo.FullName) + ".emf");
									if (!EmfFileList.Contains(sEmfFile))
									{
										EmfFileList.Add(sEmfFile);
									}
									if (!subDirFileList.Contains(sEmfFile))
									{ //添加当前目录的文件
										subDirFileList.Add(sEmfFile);
									}
									bResult = true;
								}
							}
							else
							{
								if (!EmfFileList.Contains(fileinfo.FullName))
								{
									EmfFileList.Add(fileinfo.FullName);
								}
								if (!subDirFileList.Contains(fileinfo.FullName))
								{ //添加当前目录的文件
									subDirFileList.Add(fileinfo.FullName);
								}
								bResult = true;
							}
						}
					}
					if (subDirFileList.Count > 0)
					{ //添加文件文件名及列表
						// ht.Add throws on a key already present, so subfolder names must differ
						// from namespaceName.
						ht.Add(di.Name, subDirFileList);
					}
				}
			}

			return bResult;
		}

		#region 从xml文件夹中获取文件控制点信息
		/// <summary>
		/// 从文件中获取控制点的列表，根据图形编辑器中获得的xml文件（DrawingLib-2012.Shape）进行修改
		/// </summary>
		/// <param name="xmlfilename"></param>
		/// <returns></returns>
		public static List<VarControlPoint> GetControlPointList(string xmlfilename)
		{
			try
			{
				if (File.Exists(xmlfilename) == false)
				{ //文件不存在则宣布位置
					return null;
				}
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				doc.Load(xmlfilename); //xml文件格式使用UTF-8
				// These stay 0 when no Diagram element exists; the divisions below then throw, and
				// the catch turns that into null.
				int Width = 0;//逻辑显示坐标的宽度
				int Height = 0;//逻辑显示坐标的高度
				XmlNodeList diagramNodeList = doc.GetElementsByTagName("Diagram");
				for (int i = 0; i < diagramNodeList.Count; i++)
				{
					 // Only the last Diagram element's values are kept: its first child gives the
					 // width and its second the height.
					 Width = Convert.ToInt16(diagramNodeList[i].ChildNodes[0].InnerText);
					 Height = Convert.ToInt16(diagramNodeList[i].ChildNodes[1].InnerText);
				}
				List<VarControlPoint> varCPList = new List<VarControlPoint>();
				XmlNodeList nodeList = doc.GetElementsByTagName("Shapes");
				for (int i = 0; i < nodeList[0].ChildNodes.Count; i++)
				{
					VarControlPoint cp = new VarControlPoint();
					cp.id = i + 1;
					// Coordinates become integer percentages of the drawing size, e.g. x 50 with
					// Width 200 gives 50*100/200 = 25. Values beyond the Int16 range throw, which
					// returns null.
					cp.x = Convert.ToInt16(nodeList[0].ChildNodes[i].ChildNodes[1].InnerText)*100 / Width;
					cp.y = Convert.ToInt16(nodeList[0].ChildNodes[i].ChildNodes[2].InnerText)*100 / Height;
					varCPList.Add(cp);
				}
				return varCPList;
			}
			catch 
			{
				return null;
			}
		}
		#endregion
	}
	/// <summary>
	/// Looks up display text for a name. IsChinese starts true and is cleared only for the "en-US"
	/// or "en" UI culture.
	/// </summary>
	public static class KR
	{
		public static bool IsChinese = true;
		public static List<ResPair> reslist = new List<ResPair>();
		public static List<XPair> xlist = new List<XPair>();
		public class ResPair
		{
			public String Logogram;
			public String English;
			public String Chinese;
			public ResPair(String logogram,String english, String chinese)
			{
				Logogram = logogram;
				English = english;
				Chinese = chinese;
			}
		}
		public class XPair
		{
			public String English;
			public String Chinese;
			public XPair(String english, String chinese)
			{
				English = english;
				Chinese = chinese;
			}
		}
		static KR()
		{
			if (Thread.CurrentThread.CurrentUICulture.Name == "en-US")
			{
				IsChinese = false;
			}
			if (Thread.CurrentThread.CurrentUICulture.Name == "en")
			{
				IsChinese = false;
			}
			InitRes();
		}
		public static void InitRes()
		{
        }
		/// <summary>
		/// 根将会自动从映射表中查出符合的字符串信息
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static String Get(String s)
		{
			// xlist is searched before reslist, both case-insensitively; the first match wins, and
			// a name with no match comes back unchanged.
			foreach (XPair xPair in xlist)
			{
				if (String.Compare(xPair.English, s,true) == 0)
				{
					return (IsChinese ? xPair.Chinese : xPair.English);
				}
			}
			foreach (ResPair resPair in reslist)
			{
				if (String.Compare(resPair.Logogram,s,true)==0)
				{
					return (IsChinese ? resPair.Chinese: resPair.English);
				}
			}
			return s;
		}
	}
}
