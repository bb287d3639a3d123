/*
 * Reads bundled data files from Unity Resources under a Data/ folder, running each load on the UI
 * thread through the current app's RunOnUiThread. On first use _init ranks the screen density and
 * reads the default locale, and GetAccessFilesList turns one path into an ordered list of density-
 * and language-specific candidates. GetData loads the bytes and, once SetSecurity has turned
 * decoding on, decodes top-level .dat and .bytes files. Exist checks a Data/filelist index that is
 * built once and falls back to a real load when that index is empty.
 */
using System.Linq;
using bririlin.common.cfg;
using bririlin.unity.ui;
using bririlin.unity.util;
using UnityEngine;

namespace bririlin.unity.io
{
	public class AssetReader
	{
		protected static readonly string[] DPI_FOLDERS = new[] {"drawable-ldpi", "drawable-mdpi", "drawable-hdpi", "drawable-xhdpi"};
		protected const int DPI_LDPI = 0;
		protected const int DPI_MDPI = 1;
		protected const int DPI_HDPI = 2;
		protected const int DPI_XHDPI = 3;
		protected static string country_;
		protected static string language_;
		protected static int dpi_;
		private static long[] crcTable_;
		private static bool encrypt_;
		private static System.Threading.ThreadStart ds;
		protected static System.Collections.Generic.Dictionary<string, bool> filelist_;

		private AssetReader()
		{
		}

		private static void _init()
		{
			// Density is scaled to dots per inch and rounded; density 1.5 gives (int)240.5 = 240,
			// which lies in 180–249 and selects hdpi.
			var dpi = (int) (160*bririlin.unity.util.DisplayMetrics.Density + 0.5f);
			// DPIランク
			if (0 <= dpi && dpi < 140)
			{
				dpi_ = DPI_LDPI;
			}
			else if (140 <= dpi && dpi < 180)
			{
				dpi_ = DPI_MDPI;
			}
			else if (180 <= dpi && dpi < 250)
			{
				dpi_ = DPI_HDPI;
			}
			else if (250 <= dpi)
			{
				dpi_ = DPI_XHDPI;
			}
			// Setting country_ also marks initialization as done, since callers run _init only
			// while country_ is null.
			var l = java.util.JLocale.GetDefault();
			language_ = java.lang.StringEx.ToLowerCase(l.GetLanguage());
			country_ = java.lang.StringEx.ToLowerCase(l.GetCountry());
		}

		public static java.io.InputStream GetInputStream(string file)
		{
			if (!Exist(file))
			{
				return null;
			}
			return new java.io.ByteArrayInputStream(GetData(file));
		}

		private static java.io.InputStream _getInputStream(string file)
		{
			return (java.io.InputStream) IApplication.GetCurrentApp().RunOnUiThread(delegate
				{
					// Tries each candidate from GetAccessFilesList in order and returns the first
					// that opens, or null when none does.
					file = Config.ConvertExtension(file);
					var files = GetAccessFilesList(file);
					foreach (var val in files)
					{
						var stream = _open(val);
						if (stream != null)
						{
							return stream;
						}
					}
					return null;
				}, true);
		}

		public static string[] GetAccessFilesList(string file)
		{
			if (country_ == null)
			{
				_init();
			}

			file = Config.ConvertExtension(file);
			// The last segment becomes the file name and the rest is rebuilt with a trailing
			// slash; a name with no slash leaves path empty.
			var token = StringUtil.Split(file, "/");
			file = token[token.Length - 1];
			var path = "";

			// ファイル名
			for (var i = 0; i < token.Length - 1; i++)
			{
				path += token[i] + "/";
			}

			// 画像ファイル名
			var attrib = new string[DPI_FOLDERS.Length * 2 + 2];
			var p = 0;

			// Starts at the device's rank and moves toward denser folders, then the lower ranks in
			// descending order; for mdpi the order is mdpi, hdpi, xhdpi, ldpi, each trying the
			// language subfolder before the plain folder.
			for (var i = dpi_; i < DPI_FOLDERS.Length; i++) // ldpiのときはhdpi、mdpiも対象となる
			{
				attrib[p++] = path + DPI_FOLDERS[i] + "/" + Language.GetFolder() + "/" + file;
				attrib[p++] = path + DPI_FOLDERS[i] + "/" + file;
			}

			for (var i = dpi_ - 1; i >= 0; i--)
			{
				attrib[p++] = path + DPI_FOLDERS[i] + "/" + Language.GetFolder() + "/" + file;
				attrib[p++] = path + DPI_FOLDERS[i] + "/" + file;
			}

			// Last come the paths without any density folder.
			attrib[p++] = path + Language.GetFolder() + "/" + file;
			attrib[p++] = path + file;

			return attrib;
		}

		private static java.io.InputStream _open(string file)
		{
			var bytes = _getData(file);
			if (bytes == null)
			{
				return null;
			}
			else
			{
				return new java.io.ByteArrayInputStream(bytes);
			}
		}

		private static byte[] _getData(string file)
		{
			return (byte[]) IApplication.GetCurrentApp().RunOnUiThread(delegate
				{
					var txt = _getTextAsset(file);
					if (txt == null)
					{
						return null;
					}
					// The finally block unloads the asset after its bytes have been read, even
					// when reading throws.
					try
					{
						return txt.bytes;
					}
					finally
					{
						Resources.UnloadAsset(txt);
					}
				}, true);
		}

		private static TextAsset _getTextAsset(string file)
		{
			return (TextAsset) IApplication.GetCurrentApp().RunOnUiThread(delegate
				{
					var PATH = "Data/";
					file = bririlin.common.cfg.Config.ConvertExtension(file).Trim();
					TextAsset txt = null;

					// フルアクセス
					try
					{
						// First tries the name with its extension, then without it, since
						// Resources.Load paths usually omit extensions; exceptions from either
						// attempt are swallowed and fall through.
						txt = Resources.Load(PATH + file) as TextAsset;
						if (txt != null)
						{
							return txt;
						}
					}
					catch (System.Exception)
					{
					}

					// For example "img/a.png" becomes "img/a"; a name without a dot is retried
					// unchanged.
					var pos = file.LastIndexOf('.');

					if (pos != -1)
					{
						file = file.Substring(0, pos);
					}
					try
					{
						txt = Resources.Load(PATH + file) as TextAsset;
						if (txt != null)
						{
							return txt;
						}
					}
					catch (System.Exception)
					{
					}

					return null;
				}, true);
		}

		public static byte[] GetData(string file)
		{
			if (country_ == null)
			{
				_init();
			}
			byte[] data = null;

			data = _getData(file);
			if (data == null)
			{
				return null;
			}

			// no encrypt
			if (Config.DEBUG && file.Equals("save.bytes"))
			{
				return data;
			}

			// Only top-level names (no slash) ending in .dat or .bytes reach decoding; "x/y.dat"
			// or "a.png" come back raw.
			if (file.Contains('/') ||
			    !file.EndsWith(".dat") &&
			    !file.EndsWith(".bytes"))
			{
				return data;
			}

			// decode encrypt
			if (encrypt_)
			{
				// Decode works on data itself and its return value is not used, so the same array
				// is returned afterward.
				bririlin.unity.util.Encrypter.Decode(data);
			}

			return data;
		}

		public static bool Exist(string file)
		{
			// The dictionary is assigned before loading, so if Data/filelist is absent or loading
			// throws it stays empty for good and every later call checks by loading the data.
			if (filelist_ == null)
			{
				filelist_ = new System.Collections.Generic.Dictionary<string, bool>();
				try
				{
					IApplication.GetCurrentApp().RunOnUiThread(delegate
						{
							var all = Resources.Load("Data/filelist") as TextAsset;
							if (all != null)
							{
								var lines = StringUtil.Split(all.text, "\n");
								foreach (var line in lines)
								{
									var l = line.Trim();
									if (l.Length > 0)
									{
										// Entries are stored without extension, so "img/a.png" is
										// kept as "img/a".
										var pos = l.LastIndexOf('.');
										if (pos != -1)
										{
											l = l.Substring(0, pos);
										}
										filelist_[l] = true;
									}
								}
								Resources.UnloadAsset(all);
							}
						}, true);
				}
				catch (System.Exception)
				{
				}
			}

			file = bririlin.common.cfg.Config.ConvertExtension(file).Trim();
			if (country_ == null)
			{
				_init();
			}

			//	読み込みで確認
			if (filelist_.Count == 0)
			{
				return _getData(file) != null;
			}

			// Tries the full name first, then the name with its extension removed, matching how
			// entries were stored.
			if (filelist_.ContainsKey(file))
			{
				return true;
			}

			var pos2 = file.LastIndexOf('.');
			if (pos2 != -1)
			{
				file = file.Substring(0, pos2);
				if (filelist_.ContainsKey(file))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// The setting applies to GetData calls made after this one.
		/// </summary>
		public static void SetSecurity(long[] crcTable, bool encrypt)
		{
			AssetReader.crcTable_ = crcTable;
			AssetReader.encrypt_ = encrypt;
		}
	}
}
