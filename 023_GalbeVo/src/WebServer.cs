/*
 * Runs a small HTTP server that shows configuration parameters as an HTML page and accepts changes
 * to them. Initialize builds one HttpListener and starts a loop of asynchronous accepts. Each
 * request is answered in ListenerCallback, which then queues the next accept, so requests are
 * handled one at a time. GET returns the page or a download of the stored parameter file. POST
 * changes a single value or replaces all values from an uploaded file, and every successful change
 * is written back to that file. DataManager's field updates are passed on to subscribers through
 * ValueEvent.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Crestron.SimplSharp;
using Crestron.SimplSharp.CrestronAuthentication;
using Serilog;

namespace GalbeVo;

internal class WebServer
{
    private readonly ILogger _classLogger;
    private Thread _serverThread;
    /// <summary>
    /// Null until Initialize runs; Stop and the callback use it to tell whether the server is
    /// listening.
    /// </summary>
    private HttpListener? _listener;
    /// <summary>
    /// Built in Initialize before the listener starts, so a request never finds it unset after a
    /// successful start.
    /// </summary>
    private HtmlBuilder? _htmlBuilder;

    internal event EventHandler<FieldUpdatedEventArgs>? ValueEvent;

    internal event EventHandler<EventArgs>? ServerStarted;

    internal FileManager FileManager { get; }

    internal DataManager DataManager { get; }

    internal string Uri
    {
        get
        {
            // Gives the first registered prefix, or an empty string before Initialize or when no
            // prefix was added.
            if (_listener?.Prefixes.Count > 0)
            {
                return _listener.Prefixes.FirstOrDefault() ?? string.Empty;
            }

            return string.Empty;
        }
    }


    //Server instance can only be created from this constructor
    //Server can only be Initialized from this instance
    private WebServer(ILogger classLogger)
    {
        _classLogger = classLogger.ForContext<WebServer>();
        DataManager = new DataManager(classLogger);
        FileManager = new FileManager(classLogger);
    }

    private static WebServer? _webserver;

    internal static WebServer Instance(ILogger classLogger)
    {
        // Only the first call builds the server; any logger passed to a later call is ignored.
        return _webserver ?? (_webserver = new WebServer(classLogger));
    }


    public bool Started { get; private set; }
    private readonly object _initializationLock = new object();

    internal void Initialize(string[] prefixes, string filePath)
    {
        lock (_initializationLock)
        {
            // After a failed start Started stays false, so calling Initialize again goes through
            // the setup a second time.
            if (Started)
            {
                var warningMessage = "WebServer is already initialized. Skipping initialization";
                ErrorLog.Warn(warningMessage);
                _classLogger.Warning("{Message}", warningMessage);
                return;
            }

            _listener = new HttpListener();
            //While the processor's authentication is on, a change asks for a processor user; the page itself stays open
            _listener.AuthenticationSchemeSelectorDelegate = request =>
                request.HttpMethod == "POST" && Authentication.Enabled ? AuthenticationSchemes.Basic : AuthenticationSchemes.Anonymous;
            DataManager.FieldUpdated += OnParameterUpdated;
            FileManager.FilePath = filePath;


            _htmlBuilder = new HtmlBuilder(DataManager);

            //Try to start listener
            try
            {
                //Add prefixes
                foreach (var prefix in prefixes)
                {
                    _listener.Prefixes.Add(prefix);
                }

                //Start listener
                _listener.Start();

                //Wait for requests asynchronously
                _classLogger.Verbose("Waiting for request");
                _listener.BeginGetContext(ListenerCallback, _listener);
                // Set only after the first accept is queued; Stop sets it back to false so a
                // pending callback ends the loop.
                Started = true;
                // Handlers attached after this call miss the event.
                ServerStarted?.Invoke(this, EventArgs.Empty);

                //Stop HttpListener when program is released
                CrestronEnvironment.ProgramStatusEventHandler += eventType =>
                {
                    Serilog.Log.Debug("Program Status Event: {Type}", eventType);
                    if (eventType == eProgramStatusEventType.Stopping)
                    {
                        Stop();
                    }
                };
            }
            catch (Exception e)
            {
                var errorMessage = "Error starting Server: " + e.Message;
                ErrorLog.Error(errorMessage);
                _classLogger.Fatal("{Message}", errorMessage);
                // Releases the partly set up listener, so nothing is listening after a failed
                // start.
                _listener.Close();
                Started = false;
            }
        }
    }

    //Async callback to wait for requests
    private void ListenerCallback(IAsyncResult result)
    {
        //If not started return
        if (!Started)
        {
            // After Stop this returns without queueing another accept, which ends the request
            // loop.
            return;
        }

        HttpListenerContext? context = null;

        try
        {
            context = _listener!.EndGetContext(result);

            _classLogger.Verbose("Request received Type {Method} from {Url}", context.Request.HttpMethod,
                context.Request.Url);

            // Methods other than POST and GET get no handling and are closed with the response's
            // default status.
            switch (context.Request.HttpMethod)
            {
                case "POST":
                    HandlePost(context);
                    break;
                case "GET":
                    HandleGet(context);
                    break;
            }
        }
        catch (Exception e)
        {
            // A failed request is only logged; the finally block still closes the response and
            // queues the next accept.
            _classLogger.Warning("Error while waiting for a request: {Error}", e.Message);
        }
        finally
        {
            //wait for another request
            context?.Response.OutputStream.Close();
            context?.Response.Close();
            _classLogger.Verbose("Waiting for request");
            // Queuing the next accept here, after the response is closed, is what keeps the server
            // answering later requests.
            _listener?.BeginGetContext(ListenerCallback, _listener);
        }
    }

    private void HandlePost(HttpListenerContext ctx)
    {
        _classLogger.Debug("Handling Post: {@QueryString}", ctx.Request.QueryString);
        var groupId = ctx.Request.QueryString["groupId"];
        var textFieldLabel = ctx.Request.QueryString["textFieldId"];
        var textFieldValue = ctx.Request.QueryString["textFieldValue"];
        var admin = ctx.Request.QueryString["admin"];

        //A change needs a processor user with configuration rights while the processor's authentication is on
        if (Authentication.Enabled && (ctx.User?.Identity is not HttpListenerBasicIdentity user ||
                Authentication.GetAuthenticationToken(user.Name, user.Password).Access < Authentication.AuthorizationLevel.ConfigurationAccess))
        {
            ctx.Response.StatusCode = (int)HttpStatusCode.Unauthorized;
            // Asks the browser for Basic credentials so it can retry the request.
            ctx.Response.AddHeader("WWW-Authenticate", "Basic");
            return;
        }

        //If Query string contains a value it is a post from the UI
        if (textFieldValue != null && textFieldLabel != null && groupId != null)
        {
            // An edit such as ?groupId=g&textFieldId=l&textFieldValue=v with no admin key reaches
            // UpdateParameter; if admin is also present the request gets 400.
            if (admin == null)
            {
                if (DataManager.UpdateParameter(groupId, textFieldLabel, textFieldValue))
                {
                    // Saves the whole parameter set, not just the changed field, so the file
                    // always matches DataManager.
                    FileManager.WriteStringToFile(DataManager.SystemParameters().ToString());
                    ctx.Response.StatusCode = (int)HttpStatusCode.OK;
                    return;
                }
                else
                {
                    ctx.Response.StatusCode = (int)HttpStatusCode.BadRequest;
                }
            }
            else
            {
                _classLogger.Debug("Mixed Admin and Parameters query ");
            }

            ctx.Response.StatusCode = (int)HttpStatusCode.BadRequest;
        }
        else if (admin != "upload")
        {
            _classLogger.Debug("Admin not upload {Admin}", admin);
            ctx.Response.StatusCode = (int)HttpStatusCode.BadRequest;
        }
        else
        {
            //Received upload message
            _classLogger.Debug("Admin is {Admin}", admin);
            string fileContent;

            //Read Contents of post
            using (var reader = new StreamReader(ctx.Request.InputStream, ctx.Request.ContentEncoding))
            {
                fileContent = reader.ReadToEnd();
            }

            _classLogger.Verbose("Uploaded File Contents: {FileContent}", fileContent);

            try
            {
                var parameterData = Parameters.FromString(fileContent);
                DataManager.RestoreSystemParameters(parameterData);
            }
            catch (Exception err)
            {
                _classLogger.Error("Error {Error} Serializing contents of file: {Contents} ", err.Message,
                    fileContent);
                // A body that cannot be parsed or restored gets 422 and leaves the stored file
                // unchanged.
                ctx.Response.StatusCode = 422;
                return;
            }

            FileManager.WriteStringToFile(DataManager.SystemParameters().ToString());
            ctx.Response.StatusCode = (int)HttpStatusCode.OK;
        }
    }

    private void OnParameterUpdated(object? sender, FieldUpdatedEventArgs args)
    {
        // Sends DataManager's update on with this server as the sender.
        ValueEvent?.Invoke(this, args);
    }

    private void HandleGet(HttpListenerContext ctx)
    {
        _classLogger.Verbose("Handling Get");
        // Only ?admin=download gives the file; any other GET, including an unknown admin value,
        // gets the HTML page.
        if (ctx.Request.QueryString["admin"] == "download")
        {
            SendFile(ctx);
        }
        else
        {
            ReturnHtml(ctx);
        }
    }

    private void SendFile(HttpListenerContext ctx)
    {
        // Sends whatever the file holds now, which after each successful POST is the latest saved
        // parameter set.
        var buf = Encoding.UTF8.GetBytes(FileManager.ReadStringFromFile());
        _classLogger.Debug("Downloading file: {FilePath}", FileManager.FilePath);
        ctx.Response.ContentType = Parameters.ContentType;
        // Uses local time, with hyphens between the hour, minute and second parts, in the
        // attachment name.
        var timestamp = DateTime.Now.ToString("yyyy-MM-ddTHH-mm-ss");
        var fileName = $"config_{timestamp}.json";
        ctx.Response.AddHeader("Content-Disposition", $"attachment; filename={fileName}");
        // Content length is the byte count of the UTF-8 text, not its character count.
        ctx.Response.ContentLength64 = buf.Length;
        ctx.Response.OutputStream.Write(buf, 0, buf.Length);
    }

    private void ReturnHtml(HttpListenerContext ctx)
    {
        _classLogger.Verbose("Serving HTML");
        if (_htmlBuilder == null)
        {
            // Ends with an empty body and the default status if Initialize has not built the page.
            return;
        }

        // Builds the page again on every GET, so it shows the current values.
        var buf = Encoding.UTF8.GetBytes(_htmlBuilder.GetFullString());
        ctx.Response.ContentLength64 = buf.Length;
        ctx.Response.OutputStream.Write(buf, 0, buf.Length);
    }

    /// <summary>
    /// Raises ValueEvent once for each label in each group with its current value, so subscribers
    /// can load the full set, for example after startup.
    /// </summary>
    internal void UpdateAllParameters()
    {
        var data = DataManager.SystemParameters();
        foreach (var group in data)
        {
            foreach (var sp in group.Value)
            {
                FieldUpdatedEventArgs param = new() { Group = group.Key, Label = sp.Key, Value = sp.Value };
                Serilog.Log.Debug("Updating parameter {@Parameter}", param);
                OnParameterUpdated(this, param);
            }
        }
    }

    private void Stop()
    {
        _classLogger.Verbose("Closing Configuration Manager Web Server");
        // Does nothing when the listener was never created or is not listening.
        if (_listener is not { IsListening: true })
        {
            return;
        }

        try
        {
            // Cleared before the listener stops, so the callback that Stop triggers sees false and
            // does not queue another accept.
            Started = false;
            _listener?.Stop();
            _listener?.Close();
        }
        catch (Exception)
        {
            // ignored
        }
    }
}
