/*
 * Loads a game's images, Seb animations and sounds from a jar-style archive and keeps them in
 * index-addressed arrays for drawing. LoadReady reads one list file per resource type and counts
 * the entries for the progress meter. LoadStart then loads image, Seb and sound entries in slices
 * of about 150 ms run on the UI thread, renumbers them by any "number<TAB>name" prefixes and
 * applies image optimisation data. loaded_ splits the work into two passes: the first LoadStart
 * call loads plain file names, and a later call loads only entries that contain a path separator.
 * Dispose releases every loaded object and resets the state.
 */
using System;
using System.Threading;
using java.io;
using java.lang;
using java.util;
using bririlin.common.cfg;
using bririlin.unity.util;
namespace bririlin.unity.ui{
public class ResourceManager {
	/// <summary>
	/// Indexes into listFile_ and list_, one per list type, in the same order as LIST_FILE.
	/// Shifting 1 by one of these gives that type's bit in recordNameBits_.
	/// </summary>
	public const int RES_IMAGE = 0;
	public const int RES_SEB = 1;
	public const int RES_SOUND = 2;
	public const int RES_FIGURE = 3;
	public const int RES_ACT_TABLE = 4;
	public const int RES_TEXTURE = 5;
	public const int RES_GROUP = 6;
	/// <summary>
	/// The index in this table is the sound format code passed to LoadSound, matching the SOUND_*
	/// constants; LoadStart takes the first extension that the lower-cased file name ends with.
	/// </summary>
	private static readonly string[] SOUND_EXT =
		{ "mld", "mmf", "spf", "mid", "wav", "jet", "ogg" };
	private const int SOUND_MLD = 0;
	private const int SOUND_MMF = 1;
	private const int SOUND_SPF = 2;
	private const int SOUND_MIDI = 3;
	private const int SOUND_WAVE = 4;
	private const int SOUND_JET = 5;
	private const int SOUND_OGG = 6;

	/// <summary>
	/// Default list file names in RES_* order; each instance copies them into listFile_.
	/// </summary>
	private static readonly string[] LIST_FILE = { "img.inf", "seb.inf",
			"snd.inf", "fig.inf", "act.inf", "tex.inf", "grp.inf" };
	public Image[] img;

	public Seb[] seb;

	public SoundBase[] sound;

	/// <summary>
	/// Entries of each list file, one row per RES_* type. LoadStart strips number prefixes from the
	/// entries and then renumbers each row, so a row index matches the index in img, seb or sound.
	/// </summary>
	public string[][] list_;

	/// <summary>
	/// The list file names of this instance, set by its constructor.
	/// </summary>
	protected string[] listFile_;

	/// <summary>
	/// Set by LoadReady to "Data/" plus the archive's directory, and put in front of sound file
	/// names, which are opened by path instead of being read from the archive.
	/// </summary>
	protected string directory_;

	/// <summary>
	/// loadNum_ is the number of list entries found and loadCnt_ the number LoadStart has stepped
	/// past; GetProgLevel works from both.
	/// </summary>
	protected int loadNum_, loadCnt_;

	/// <summary>
	/// Set when LoadStart completes; it makes LoadReady return early and switches LoadStart to its
	/// second pass.
	/// </summary>
	protected bool loaded_;

	public static Image LoadImage(byte[] src, Image.Format format = Image.Format.Default,
			Image.Filter filterMode = Image.Filter.Default) {
		return Image.Load(src, format, filterMode);
	}

	public static Image LoadImage(InputStream stream, Image.Format format = Image.Format.Default,
			Image.Filter filterMode = Image.Filter.Default) {
		return Image.Load(stream, format, filterMode);
	}

	public static Seb LoadSeb(byte[] src) {
		return new Seb(src);
	}

	public static Seb LoadSeb(InputStream stream) {
		return new Seb(stream);
	}

	/// <summary>
	/// Both this overload and the stream overload always throw, so sounds can only be loaded from a
	/// file path.
	/// </summary>
	public static SoundBase LoadSound(byte[] src, int format) {
		throw new Exception("loadSound:バイナリからのロードは対応していません。");
	}

	public static SoundBase LoadSound(InputStream stream, int format) {
		throw new Exception("loadSound:ストリームからのロードは対応していません。");
	}

    /// <summary>
    /// The extension is converted by Config first; only SOUND_OGG yields a sound, and any other
    /// format code returns null.
    /// </summary>
    public static SoundBase LoadSound(string file, int format) {
        file = Config.ConvertExtension(file);
        SoundBase sound = null;
        switch(format) {
        case SOUND_OGG:
            sound = SoundOGG.Load(file);
            break;
        }
        return sound;
    }

    /// <summary>
    /// One bit per RES_* type, tested as 1 &lt;&lt; type. The default 0xff names every loaded
    /// image, Seb and sound after its file; 0x02 would name only Seb objects.
    /// </summary>
    protected int recordNameBits_ = 0xff;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public ResourceManager() {
        // Copies the defaults so that names changed on this instance leave the shared table as it
        // is.
        listFile_ = new string[LIST_FILE.Length];
        JSystem.Arraycopy(LIST_FILE, 0, listFile_, 0, LIST_FILE.Length);
        _init();
    }

    /// <summary>
    /// A null argument keeps the default list file name for that type, and an empty name makes
    /// LoadReady skip that list.
    /// </summary>
    public ResourceManager(string imgList, string sebList, string sndList,
            string figList, string actList, string texList, string grpList) {
        listFile_ = new string[LIST_FILE.Length];
        JSystem.Arraycopy(LIST_FILE, 0, listFile_, 0, LIST_FILE.Length);

        if (imgList != null)
            listFile_[RES_IMAGE] = imgList;
        if (sebList != null)
            listFile_[RES_SEB] = sebList;
        if (sndList != null)
            listFile_[RES_SOUND] = sndList;
        if (figList != null)
            listFile_[RES_FIGURE] = figList;
        if (actList != null)
            listFile_[RES_ACT_TABLE] = actList;
        if (texList != null)
            listFile_[RES_TEXTURE] = texList;
        if (grpList != null)
            listFile_[RES_GROUP] = grpList;

        _init();
    }

    protected void _init() {
        _init(false);
    }

    /// <summary>
    /// Empties the resource arrays, resets both progress counters and clears loaded_. list_ is
    /// rebuilt with one row per type unless keepFileList is true.
    /// </summary>
    protected void _init(bool keepFileList) {
        img = new Image[0];
        seb = new Seb[0];
        sound = new SoundBase[0];
        if(keepFileList == false) {
            list_ = JTool.MakeArray<string[][]>(LIST_FILE.Length, 0);
        }
        loadNum_ = loadCnt_ = 0;
        loaded_ = false;
    }

    public void Load(byte[] data) {
        Load(data, 3);
    }

    /// <summary>
    /// Wraps the bytes in an archive reader, runs both load phases and closes the reader even when
    /// loading throws.
    /// </summary>
    public void Load(byte[] data, int m3dVer) {
        JarInflater jar = null;
        try {
            jar = new JarInflater(data);
            Load(jar, m3dVer);
        }
        finally {
            if(jar != null)
                jar.Close();
            jar = null;
        }
    }

    /**
	 * リソースファイル群を読み込む。
	 *
	 * @param jar
	 *            Jarリーダ
	 */
    public void Load(JarInflater jar) {
        Load(jar, 3);
    }

    /**
	 * リソースファイル群を読み込む。
	 *
	 * @param jar
	 *            Jarリーダ
	 * @param m3dVer
	 *            データver
	 */
    public void Load(JarInflater jar, int m3dVer) {
        // LoadReady reads the lists and LoadStart loads the entries; the caller keeps ownership of
        // the reader and closes it.
        LoadReady(jar);
        LoadStart(jar, m3dVer);
    }

    /**
	 * リソースファイル群を読み込む。
	 *
	 * @param directory
	 *            .jarや.m3dまでのフルパス
	 */
    public void Load(string directory) {
        Load(directory, 3);
    }

    /**
	 * リソースファイル群を読み込む。
	 *
	 * @param directory
	 *            .jarや.m3dまでのフルパス
	 */
    public void Load(string directory, int m3dVer) {
        // Drops the extension before the archive is opened, so "Data/game.jar" becomes
        // "Data/game".
        int i = directory.LastIndexOf('.');
        if(i != -1)
            directory = directory.Substring(0, i);
        JarInflater jar = null;
        try {
            jar = new JarInflater(directory);
            LoadReady(jar);
            LoadStart(jar, m3dVer);
        }
        finally {
            if(jar != null)
                jar.Close();
            jar = null;
        }
    }

    /**
	 * リソースデータをロード（イメージファイルはメインスレッドで読み込まなければならないため未読み)
	 *
	 * @param data
	 */
    public void LoadReady(byte[] data) {
        JarInflater jar = null;
        try {
            jar = new JarInflater(data);
            LoadReady(jar);
        }
        finally {
            if(jar != null)
                jar.Close();
            jar = null;
        }
    }

    /**
	 * リソースデータをロード（イメージファイルはメインスレッドで読み込まなければならないため未読み)
	 *
	 * @param jar
	 *            リソース
	 */
    public void LoadReady(JarInflater jar) {
        // After a completed load the lists are not read again until Dispose resets loaded_.
        if(loaded_)
            return;
        // Dispose(false) rebuilds list_, so any list set earlier with SetLoadFileList is
        // discarded; SetLoadFileList must be called after this.
        Dispose();
        if(jar.GetDirectory() != null)
            directory_ = "Data/" + jar.GetDirectory();
        loadNum_ = 0;

        for (int i = 0; i < listFile_.Length; i++) {
            // Each list with a non-empty file name is read from the archive. If that read returns
            // null, the row keeps the value _init gave it. Every entry is trimmed and counted into
            // loadNum_, including entries of the types LoadStart does not load.
            if (StringEx.Length(listFile_[i]) != 0) {
                string[] strArray_ = StringUtil.LoadStringArray(jar, listFile_[i]);
                if (strArray_ != null) {
                    list_[i] = strArray_;
                }
                for (int j = 0; j < list_[i].Length; j++) {
                    list_[i][j] = list_[i][j].Trim();
                }
                loadNum_ += list_[i].Length;
            }
        }
    }

    /**
	 * リソースデータをロード（ループ)
	 *
	 * @param data
	 */
    public void LoadStart(byte[] data) {
        LoadStart(data, 3);
    }

    /**
	 * リソースデータをロード（ループ)
	 *
	 * @param data
	 */
    public void LoadStart(byte[] data, int m3dVer) {
        JarInflater jar = null;
        try {
            jar = new JarInflater(data);
            LoadStart(jar, m3dVer);
        }
        finally {
            if(jar != null)
                jar.Close();
            jar = null;
        }
    }

    /**
	 * リソースデータをロード（ループ)
	 *
	 * @param jar
	 *            リソース
	 */
    public void LoadStart(JarInflater jar) {
        LoadStart(jar, 3);
    }

    /**
	 * リソースデータをロード（ループ)
	 *
	 * @param jar
	 *            リソース
	 */
    public void LoadStart(JarInflater jar, int m3dVer) {
        //実体読み込み
        //ファイルの先頭に番号付けされている場合、リスト内の順序を入れ替える
        int[][] idx = null;
        // First pass only. The entry "12<TAB>title.png" records 12 as its wanted index and keeps
        // "title.png" as the entry; entries without a tab get -1 and are numbered after loading.
        if(!loaded_) {
            loadCnt_ = 0;
            idx = new int[list_.Length][];
            for(int i = 0; i < list_.Length; i++) {
                idx[i] = new int[list_[i].Length];
                for(int j = 0; j < list_[i].Length; j++) {
                    idx[i][j] = -1;
                    string[] sp = StringUtil.Split(list_[i][j], "\t");
                    if(sp.Length >= 2) {
                        idx[i][j] = JInteger.ParseInt(sp[0]);
                        list_[i][j] = sp[1];
                    }
                }
            }
        }
        // The first pass sizes the arrays by list length. A later pass reuses the renumbered
        // arrays, whose lengths match the renumbered lists.
        if(!loaded_) {
            img = new Image[list_[RES_IMAGE].Length];
            seb = new Seb[list_[RES_SEB].Length];
            sound = new SoundBase[list_[RES_SOUND].Length];
        }
        
        // Pairs of type and cursor. The cursor is kept in this array so that it survives from one
        // slice of the loop below to the next.
        int[][] loadTask = {
            new int[]{ RES_IMAGE, 0 },
            new int[]{ RES_SEB,   0 },
            new int[]{ RES_SOUND, 0 },
        };
        // File names of the Seb entries loaded during this call, by entry index, so that entries
        // naming the same file can share its data.
        string[] sebFileName = new string[list_[RES_SEB].Length];
        IApplication app;
        bool allFinished;
        // Each slice runs on the UI thread and resumes every type at its cursor. This loop keeps
        // posting slices until every cursor has reached the end of its list.
        do {
            app = IApplication.GetCurrentApp();
            ThreadStart runnable = () => {
                long now = JSystem.CurrentTimeMillis();
                for(int t = 0; t < loadTask.Length; t++) {
                    int i = loadTask[t][0];
                    int j = loadTask[t][1];
                    while(j < list_[i].Length) {
                        // Entries the current pass does not handle are still stepped past and
                        // counted.
                        if(CheckFileEffective(list_[i][j])) {
                            if(i == RES_IMAGE) {
                                //ｲﾒｰｼﾞ
                                string file = GetFileName(list_[RES_IMAGE][j]);
                                // Image entries have the form "name,opt,...". bin and res choose
                                // the loader, pt, bi and tri the filter, 24, 565, 32 and 4444 the
                                // pixel format, and an option ending in .pal names a palette file;
                                // other options are ignored.
                                string[] opts = StringUtil.Split(file, ",");
                                file = opts[0];
                                bool binFile = false;
                                bool res = false;
                                string pal = null;
                                Image.Filter filterMode = Image.Filter.Default;
                                Image.Format format = Image.Format.Default;
                                for(int k = 1; k < opts.Length; k++) {
                                    string opt = opts[k].ToLower();
                                    if(opt == "bin") {
                                        binFile = true;
                                    } else if(opt == "res") {
                                        res = true;
                                    } else if(opt == "pt") {
                                        filterMode = Image.Filter.Point;
                                    } else if(opt == "bi") {
                                        filterMode = Image.Filter.Bilinear;
                                    } else if(opt == "tri") {
                                        filterMode = Image.Filter.Trilinear;
                                    } else if(opt == "24") {
                                        format = Image.Format.RGB24;
                                    } else if(opt == "565") {
                                        format = Image.Format.RGB565;
                                    } else if(opt == "32") {
                                        format = Image.Format.ARGB32;
                                    } else if(opt == "4444") {
                                        format = Image.Format.ARGB4444;
                                    } else if(opt.EndsWith(".pal")) {
                                        pal = opts[k];
                                    }
                                }
                                if(Config.PRINT) {
                                    if(opts.Length > 1) {
                                        if(!binFile && !res && pal == null) {
                                                Log.Info("ｲﾒｰｼﾞのｵﾌﾟｼｮﾝが[bin][res][pt][bi][tri][24][32][565][4444][*.pal]のどれにも当てはまりません:" + list_[RES_IMAGE][j]);
                                        }
                                    }
                                }
                                try {
                                    // bin builds the image from the archive bytes with the palette
                                    // applied, res builds it from a path under the archive
                                    // directory and the palette name, and the default goes through
                                    // LoadImage. On the second pass bin and default images are
                                    // replaced only when the file exists in the archive.
                                    if(binFile) {
                                        if(!loaded_ || jar.Exist(file)) {
                                            byte[] binImage = Image.OverwritePaletteData(jar.GetData(file), 
                                                pal != null ? jar.GetData(pal) : null);
                                            img[j] = new Image(binImage, format, filterMode);
                                        }
                                    }
                                    else if(res) {
                                        img[j] = new Image(jar.GetDirectory() + file, pal, format, filterMode);
                                    }
                                    else {
                                        if(!loaded_ || jar.Exist(file)) {
                                            byte[] binImage = Image.OverwritePaletteData(jar.GetData(file), 
                                                pal != null ? jar.GetData(pal) : null);
                                            img[j] = ResourceManager.LoadImage(binImage, format, filterMode);
                                        }
                                    }
                                    if(((recordNameBits_ & (1 << RES_IMAGE)) != 0) && (img[j] != null)) {
                                        img[j].SetName(file);
                                    }
                                }
                                catch(Exception e) {
                                    Log.Error("loadImageに失敗:" + file, e);
                                }
                            }
                            if(i == RES_SEB) {
                                //ｱﾆﾒ
                                string file = GetFileName(list_[RES_SEB][j]);
                                string[] opts = StringUtil.Split(file, ",");
                                bool reverseU = false;
                                bool reverseV = false;
                                int cacheSize = 0;
                                // Options are matched by their first letter: u and v are passed to
                                // Reverse, and "c32" sets a cache size of 32. A size of zero or
                                // less leaves the cache unchanged.
                                for(int k = 1; k < opts.Length; k++) {
                                    char opt = StringEx.CharAt(opts[k], 0);
                                    if(opt == 'u') {
                                        reverseU = true;
                                    } else if(opt == 'v') {
                                        reverseV = true;
                                    } else if(opt == 'c') {
                                        cacheSize = JInteger.ParseInt(opts[k].Substring(1));
                                    }
                                }
                                file = opts[0];
                                sebFileName[j] = file;
                                try {
                                    Seb s = null;
                                    // An earlier entry with the same file name is copied with new
                                    // Seb(s) instead of reading the file again. If that earlier
                                    // load failed, its slot is null and the file is read anew.
                                    for(int k = 0; k < j; k++) {
                                        if(file.Equals(sebFileName[k])) {
                                            s = seb[k];
                                            break;
                                        }
                                    }
                                    if(s == null) {
                                        seb[j] = ResourceManager.LoadSeb(jar.GetData(file));
                                    }
                                    else {
                                        seb[j] = new Seb(s);
                                    }
                                    if((recordNameBits_ & (1 << RES_SEB)) != 0) {
                                        seb[j].SetName(file);
                                    }
                                    seb[j].manager_ = this;
                                    seb[j].Reverse(reverseU, reverseV);
                                    if(cacheSize > 0)
                                        seb[j].SetCacheSize(cacheSize);
                                }
                                catch(Exception e) {
                                    Log.Error("loadSebに失敗:" + file, e);
                                }
                            }
                            if(i == RES_SOUND) {
                                //ｻｳﾝﾄﾞ
                                string file = StringEx.ToLowerCase(list_[RES_SOUND][j]);
                                file = Config.ConvertExtension(file);
                                int vType = -1;
                                for(int k = 0; k < SOUND_EXT.Length; k++) {
                                    if(file.EndsWith(SOUND_EXT[k])) {
                                        vType = k;
                                        break;
                                    }
                                }
                                // A name with no known extension is stepped past and counted in
                                // the same way as at the end of the loop, then skipped.
                                if(vType == -1) {
                                    ++j;
                                    ++loadTask[t][1];
                                    ++loadCnt_;
                                    continue;
                                }
                                try {
                                    string dir = (directory_ == null ? "" : directory_);
                                    sound[j] = ResourceManager.LoadSound(dir + file, vType);
                                    if((recordNameBits_ & (1 << RES_SOUND)) != 0) {
                                        sound[j].SetName(file);
                                    }
                                }
                                catch(Exception e) {
                                    Log.Error("loadSoundに失敗:" + file, e);
                                }
                            }
                            //1つ読み込むごとにﾒｰﾀﾼを進める
                            if(JSystem.CurrentTimeMillis() - now >= 150) {
                                ++loadTask[t][1];
                                ++loadCnt_;
                                return;
                            }
                        }
                        ++j;
                        ++loadTask[t][1];
                        ++loadCnt_;
                    }
                }
            };
            app.RunOnUiThread(runnable, true);
            allFinished = true;
            for(int t = 0; t < loadTask.Length; t++) {
                if(loadTask[t][1] < list_[loadTask[t][0]].Length)
                    allFinished = false;
            }
        } while(!allFinished);
        
        //順序の入れ替え
        if(!loaded_) {
            // Each row is renumbered. size is the larger of the row length and the highest wanted
            // index plus one, each -1 takes the smallest index no entry uses, and entries move to
            // their index, leaving unused slots null. For ["5<TAB>a", "b", "0<TAB>c"], idx is
            // {5,-1,0}, size is 6, b takes 1 and the row becomes [c, b, null, null, null, a]. When
            // two entries share a number, the later one keeps the slot.
            for(int i = 0; i < idx.Length; i++) {
                int size = idx[i].Length;
                for(int j = 0; j < idx[i].Length; j++) {
                    if(idx[i][j] + 1 > size)
                        size = idx[i][j] + 1;
                }
                for(int j = 0; j < idx[i].Length; j++) {
                    for(int k = 0; idx[i][j] == -1; k++) {
                        bool v = false;
                        for(int l = 0; l < idx[i].Length; l++) {
                            if(idx[i][l] == k)
                                v = true;
                        }
                        if(!v)
                            idx[i][j] = k;
                    }
                }
                string[] tmp = new string[size];
                for(int j = 0; j < list_[i].Length; j++) {
                    tmp[idx[i][j]] = list_[i][j];
                }
                list_[i] = tmp;
                // The image, Seb and sound arrays are moved by the same indexes, so img[n] still
                // belongs to list_[RES_IMAGE][n].
                if(i == RES_IMAGE) { //ｲﾒｰｼﾞの入れ替え
                    Image[] i2 = new Image[size];
                    for(int j = 0; j < img.Length; j++) {
                        i2[idx[i][j]] = img[j];
                    }
                    img = i2;
                } else if(i == RES_SEB) { //ｱﾆﾒの入れ替え
                    Seb[] i2 = new Seb[size];
                    for(int j = 0; j < seb.Length; j++) {
                        i2[idx[i][j]] = seb[j];
                    }
                    seb = i2;
                } else if(i == RES_SOUND) { //ｻｳﾝﾄﾞの入れ替え
                    SoundBase[] i2 = new SoundBase[size];
                    for(int j = 0; j < sound.Length; j++) {
                        i2[idx[i][j]] = sound[j];
                    }
                    sound = i2;
                }
            }
        }
        
        //ｲﾒｰｼﾞの最適化
        if(img != null) {
            // For each loaded image, the last three characters of its name are replaced by "opt",
            // so "title.png" gives "title.opt". When the archive holds that file, its data is
            // applied with the full image array. This step runs on every pass.
            for(int i = 0; i < img.Length; i++) {
                if(img[i] != null) {
                    string file = GetFileName(list_[RES_IMAGE][i]);
                    file = StringUtil.Split(file, ",")[0];
                    file = file.Substring(0, StringEx.Length(file) - 3) + "opt";
                    if(jar.Exist(file)) {
                        img[i].LoadOptimize(jar.GetData(file), img);
                    }
                }
            }
        }
        loaded_ = true;
    }

    /// <summary>
    /// Decides which entries a pass loads. Null or empty entries are never loaded, plain names only
    /// before loaded_ is set, and names containing / or \ only after it is set.
    /// </summary>
    private bool CheckFileEffective(string file) {
        if(file == null || StringEx.Length(file) == 0)
            return false;
        if((file.IndexOf("\\") == -1 && file.IndexOf("/") == -1)) {
            if(loaded_)
                return false;
        } else {
            if(!loaded_)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Keeps the trimmed part after the last backslash or slash, so "data/title.png" gives
    /// "title.png".
    /// </summary>
    private string GetFileName(string file) {
        int i = file.LastIndexOf('\\');
        if(i != -1)
            file = file.Substring(i + 1);
        i = file.LastIndexOf('/');
        if(i != -1)
            file = file.Substring(i + 1);
        return file.Trim();
    }

    public void Dispose() {
        Dispose(false);
    }

	/// <summary>
	/// Disposes every non-null sound, Seb and image, starting from the end of each array, and
	/// clears each slot. It then resets state through _init; keepFileList set to true keeps list_.
	/// </summary>
	public void Dispose(bool keepFileList) {
		for (int i = sound.Length - 1; i >= 0; i--) {
			if (sound[i] != null) {
				sound[i].Dispose();
            }
			sound[i] = null;
		}
		for (int i = seb.Length - 1; i >= 0; i--) {
			if (seb[i] != null) {
				seb[i].Dispose();
            }
			seb[i] = null;
		}
		for (int i = img.Length - 1; i >= 0; i--) {
			if (img[i] != null) {
				img[i].Dispose();
            }
			img[i] = null;
		}
		_init(keepFileList);
	}

	public int GetProgTotal() {
		return loadNum_;
	}

	public int GetProgNow() {
		return loadCnt_;
	}

	/// <summary>
	/// Percentage of entries stepped past, or 0 when nothing was counted; 30 of 120 gives 25.
	/// loadNum_ also counts entries of the four lists that LoadStart does not load.
	/// </summary>
	public int GetProgLevel() {
		if (loadNum_ == 0) {
			return 0;
        }
		return loadCnt_ * 100 / loadNum_;
	}

	public void DrawSeb(Graphics g, float x, float y, int seb) {
		this.seb[seb].Draw(g, x, y, img);
	}

	public void DrawSeb(Graphics g, float x, float y, int seb, int frame) {
		// Wraps the frame into range, so frame 10 of a Seb with 8 frames draws frame 2. A Seb with
		// zero frames makes the modulo throw.
		frame %= this.seb[seb].GetMaxFrame();
		this.seb[seb].DrawFrame(g, x, y, img, frame);
	}
	
	public void DrawSeb(Graphics g, float x, float y, int seb, int frame, int layer) {
		frame %= this.seb[seb].GetMaxFrame();
		this.seb[seb].DrawFrame(g, x, y, img, frame, layer);
	}

	public void DrawSebAnchor(Graphics g, float x, float y, int seb, int anchor) {
		// Uses the current frame as it is. The offset shifts the bounding rectangle so that the
		// chosen anchor lands on x, y. The finally block clears the offset even when drawing
		// throws, so later draws are not shifted.
		float[] xy = GetSebAnchorPosition(0, 0, seb,
				this.seb[seb].GetCurFrame(), anchor);
		this.seb[seb].SetOffset(xy[0], xy[1]);
        
        try {
            this.seb[seb].Draw(g, x, y, img);
        } finally {
            this.seb[seb].ClearOffset();
        }
	}

	public void DrawSebAnchor(Graphics g, float x, float y, int seb, int frame,
			int anchor) {
		frame %= this.seb[seb].GetMaxFrame();
		float[] xy = GetSebAnchorPosition(0, 0, seb, frame, anchor);
		this.seb[seb].SetOffset(xy[0], xy[1]);
        
        try {
            this.seb[seb].DrawFrame(g, x, y, img, frame);
        } finally {
            this.seb[seb].ClearOffset();
        }
	}
	
	public void DrawSebAnchor(Graphics g, float x, float y, int seb, int frame, int layer,
			int anchor) {
		frame %= this.seb[seb].GetMaxFrame();
		float[] xy = GetSebAnchorPosition(0, 0, seb, frame, anchor);
		this.seb[seb].SetOffset(xy[0], xy[1]);
        
        try {
            this.seb[seb].DrawFrame(g, x, y, img, frame, layer);
        } finally {
            this.seb[seb].ClearOffset();
        }
	}

	protected float[] GetSebAnchorPosition(float x, float y, int seb, int frame,
			int anchor) {
		// Subtracts the rectangle's first two values from x and y and passes the last two as width
		// and height. With x and y at 0, the rect {-10, -20, 40, 60} passes 10, 20, 40, 60.
		short[] r = this.seb[seb].GetBoundingRect(frame);
		x -= r[0];
		y -= r[1];
		return Graphics.GetAnchorPositionF(x, y, r[2], r[3], anchor);
	}

	/// <summary>
	/// Performs the same computation as GetSebAnchorPosition.
	/// </summary>
	protected float[] GetSebAnchorPositionF(float x, float y, int seb,
			int frame, int anchor) {
		short[] r = this.seb[seb].GetBoundingRect(frame);
		x -= r[0];
		y -= r[1];
		return Graphics.GetAnchorPositionF(x, y, r[2], r[3], anchor);
	}

	/// <summary>
	/// Replaces one list with a trimmed copy. loadNum_ stays in step because the old count is
	/// removed and the new one added; null leaves an empty row. Only lists present for LoadStart's
	/// first pass are numbered and loaded.
	/// </summary>
	public void SetLoadFileList(int type, string[] list) {
		if (list_[type] != null) {
			loadNum_ -= list_[type].Length;
        }
		if (list == null) {
			list_[type] = new string[0];
			return;
		}
		list_[type] = new string[list.Length];
		if(list.Length > 0) {
			JSystem.Arraycopy(list, 0, list_[type], 0, list.Length);
			for (int i = 0; i < list_[type].Length; i++) {
				list_[type][i] = list_[type][i].Trim();
            }
			loadNum_ += list_[type].Length;
		}
	}

    /// <summary>
    /// Returns this so the call can be chained after the constructor.
    /// </summary>
    public ResourceManager SetRecordNameBits(int bits) {
        recordNameBits_ = bits;
		return this;
	}

	public int GetRecordNameBits() {
		return recordNameBits_;
	}

	/**
	 * 全ｲﾒｰｼﾞの参照ｶｳﾝﾄｱｯﾌﾟ
	 */
	public void UseAllImages() {
        // Increments the use count of every loaded image on the UI thread; UnuseAllImages undoes
        // it.
        if(img == null)
            return;
        IApplication.GetCurrentApp().RunOnUiThread(() =>
        {
            for(int i = 0; i < img.Length; i++) {
                if(img[i] != null) {
                    img[i].Use();
                }
            }
        }, true);
	}
	
	/**
	 * 全ｲﾒｰｼﾞの参照ｶｳﾝﾄﾀﾞｳﾝ
	 */
	public void UnuseAllImages() {
        if(img == null)
            return;
        IApplication.GetCurrentApp().RunOnUiThread(() =>
        {
            for(int i = 0; i < img.Length; i++) {
                if(img[i] != null) {
                    img[i].Unuse();
                }
            }
        }, true);
	}
}
}
