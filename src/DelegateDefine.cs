/// <summary>
/// Declares download callbacks: one for integer progress, one for a success flag.
/// </summary>
public delegate void DownloadProgressCB(int progress);
public delegate void DownloadSucceedCB(bool Succeed);
