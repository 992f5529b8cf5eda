/*
 * Generates a local invoker file for the RpcWorker.EnterServer entry point, for a chosen platform,
 * framework and loading strategy. The file goes first to a temp file and is copied to the caller's
 * file when a name is given. The result is then held open for reading while the template lives.
 * The file is exposed through ITemplate with DeleteFileOnExit set, and Dispose or the finalizer
 * deletes it.
 */
using System;
using System.IO;
using System.Reflection;
using WebAlvetor.TaskGarden.Core;
using WebAlvetor.TaskGarden.EnvironmentSpecific;

#nullable disable
namespace WebAlvetor.TaskGarden
{
  internal sealed class Template : ITemplate, IDisposable
  {
    private string _fileName;
    private bool _disposed;
    private FileStream _stream;
    private LoadingStrategy _loadingStrategy;

    public Template() => this.Init(Platform.Current, Framework.Current, LoadingStrategy.LoadFrom);

    public Template(string fileName)
    {
      // NewFileNameException gives ArgumentNullException for null and ArgumentException for an
      // empty name.
      if (string.IsNullOrEmpty(fileName))
        throw Template.NewFileNameException(fileName);
      this._fileName = fileName;
      this.Init(Platform.Current, Framework.Current, LoadingStrategy.LoadFrom);
    }

    public Template(Platform platform, Framework framework)
    {
      this.Init(platform, framework, LoadingStrategy.LoadFrom);
    }

    public Template(string fileName, Platform platform, Framework framework)
    {
      if (string.IsNullOrEmpty(fileName))
        throw Template.NewFileNameException(fileName);
      this._fileName = fileName;
      this.Init(platform, framework, LoadingStrategy.LoadFrom);
    }

    internal Template(
      string fileName,
      Platform platform,
      Framework framework,
      LoadingStrategy loadingStrategy)
    {
      if (string.IsNullOrEmpty(fileName))
        throw Template.NewFileNameException(fileName);
      this._fileName = fileName;
      this.Init(platform, framework, loadingStrategy);
    }

    private static Exception NewFileNameException(string fileName)
    {
      return fileName != null ? new ArgumentException(am.bkh(-421370774)) : new ArgumentNullException(am.bkh(-421370800));
    }

    private void Init(
      Platform platform,
      Framework framework,
      LoadingStrategy loadingStrategy)
    {
      this._loadingStrategy = loadingStrategy;
      // Generation runs through ClassicAspLiberator.Run.
      ClassicAspLiberator.Run(() => this.InitImpl(platform, framework));
    }

    private void InitImpl(Platform platform, Framework framework)
    {
      FileStream destination = null;
      string tempFile = null;
      bool deleteTempFile = false;
      try
      {
        if (this._fileName != null)
          destination = File.Open(this._fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
        tempFile = Path.GetTempFileName();
        // The flag is set right after the temp file exists, so the finally removes it if
        // generation or copying throws.
        deleteTempFile = true;
        ProcessGenerator.GenerateLocalInvoker(new Action<int, Func<System.Collections.Generic.Dictionary<string, Assembly>>, string[]>(RpcWorker.EnterServer).Method, tempFile, platform, framework, this._loadingStrategy);
        if (destination != null)
          Utils.FileToStream(tempFile, destination);
        // Opened read-only with ReadWrite sharing; the handle is kept in _stream until disposal.
        this._stream = File.Open(this._fileName ?? tempFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        if (destination == null)
        {
          // Without a caller name the temp file becomes the template file and is kept; with a name
          // the temp copy is deleted in finally.
          this._fileName = tempFile;
          deleteTempFile = false;
        }
      }
      finally
      {
        if (destination != null)
          destination.Dispose();
        if (deleteTempFile)
          EnvironmentInfo.DeleteFileSilently(tempFile);
      }
    }

    string ITemplate.FileName => this._fileName;

    string ITemplate.Arguments => null;

    bool ITemplate.DeleteFileOnExit => true;

    internal LoadingStrategy LoadingStrategy => this._loadingStrategy;

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    ~Template() => this.Dispose(false);

    private void Dispose(bool disposing)
    {
      if (this._disposed)
        return;
      // Repeated calls do nothing, and the stream is closed only on explicit disposal, not from
      // the finalizer.
      this._disposed = true;
      if (disposing && this._stream != null)
        this._stream.Dispose();
      if (this._fileName == null)
        return;
      string path = this._fileName;
      try
      {
        // If normalizing the path fails, the raw name is used instead.
        path = Utils.GetFullPath(this._fileName);
      }
      catch
      {
      }
      if (string.IsNullOrEmpty(path) || !File.Exists(path))
        return;
      EnvironmentInfo.DeleteFileSilently(path);
    }
  }
}
