/*
 * Renders one self-contained HTML configuration page from the parameter groups returned by
 * DataManager.SystemParameters(). GetFullString first calls BuildDynamicGroups. That method clears
 * the shared StringBuilder and writes one collapsible item per group. AddParameterToGroup fills
 * each item's body with a labelled text input and a disabled Save button per parameter. The page
 * then embeds the STYLE and JAVA_SCRIPT constants, an Administration section for downloading and
 * uploading the configuration, and fixed buttons for collapsing, expanding and switching theme;
 * the script sends saves and uploads back to the page's own URL as POST requests carrying query
 * parameters.
 */
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using Serilog;

namespace GalbeVo;

internal class HtmlBuilder(DataManager dataManager)
{
    private ILogger _classLogger = Log.Logger.ForContext<HtmlBuilder>();
    private readonly DataManager _dataManager = dataManager;
    /// <summary>
    /// Shared buffer that BuildDynamicGroups resets and AddParameterToGroup appends to.
    /// AddParameterToGroup writes wherever the buffer currently ends, so its rows only land inside
    /// a group when called between that group's opening and closing tags. One instance should not
    /// build two pages at once, since both builds would write into this same buffer.
    /// </summary>
    private readonly StringBuilder _dynamicHtml = new();

    /// <summary>
    /// Client script embedded verbatim in the page. On DOMContentLoaded it initialises every
    /// Materialize collapsible and calls changeTheme once, which swaps dark-mode and light-mode
    /// classes on the body, inputs and theme-color elements. The body is rendered without a
    /// dark-mode class, so this first call switches the page to dark mode. updateFieldData and the
    /// upload handler share one XMLHttpRequest object. updateFieldData posts the field's label, not
    /// its element id, as textFieldId, and disables the Save button again after sending.
    /// </summary>
    private const string JAVA_SCRIPT = @"
                    const bodyElement = document.body;
                    const themeColorElement = document.querySelector('.theme-color');
                    var xhr = new XMLHttpRequest();
                                
                    document.addEventListener('DOMContentLoaded', function() {
                        var elems = document.querySelectorAll('.collapsible');
                        M.Collapsible.init(elems);
                        changeTheme();
                    });

                    function collapseAll() {
                        var collapsibles = document.querySelectorAll('.collapsible');
                        for (var i = 0; i < collapsibles.length; i++) {
                            var instance = M.Collapsible.getInstance(collapsibles[i]);
                            instance.close();
                        }
                    }

                    function expandAll() {
                        var collapsibles = document.querySelectorAll('.collapsible');
                        for (var i = 0; i < collapsibles.length; i++) {
                            var instance = M.Collapsible.getInstance(collapsibles[i]);
                            instance.open();
                        }
                    }

                    function changeTheme() { 
                        let themeColorElements = document.querySelectorAll('.theme-color, input');
                        let buttons = document.querySelectorAll('button');

                        if (bodyElement.classList.contains('dark-mode')) {
                            bodyElement.classList.remove('dark-mode');
                            bodyElement.classList.add('light-mode');

                            themeColorElements.forEach(element=>{
                                element.classList.remove('dark-mode');
                                element.classList.add('light-mode');
                            });
                            document.documentElement.style.setProperty('--theme-shadow', 'var(--light-mode-shadow)');
  
                        } else {
                            bodyElement.classList.remove('light-mode');
                            bodyElement.classList.add('dark-mode');
                
                            themeColorElements.forEach(element=>{
                                element.classList.remove('light-mode');
                                element.classList.add('dark-mode');
                            });
                            document.documentElement.style.setProperty('--theme-shadow', 'var(--dark-mode-shadow)');
                        }
                        // Update shadows for buttons
                        buttons.forEach(button => {
                            if (button.classList.contains('theme-color')) {
                            button.style.boxShadow = getComputedStyle(button).getPropertyValue('--theme-shadow');
                            }
                        });
                    }


                    function onInputChanged(buttonId) {
                            document.getElementById(buttonId).disabled = false;
                    }

                    function updateFieldData(groupId, textFieldId, textFieldLabel, buttonId) {
                        var textFieldValue = document.getElementById(textFieldId).value;
                        xhr.open('POST', '?groupId=' + encodeURIComponent(groupId) + '&textFieldId=' + encodeURIComponent(textFieldLabel) + '&textFieldValue=' + encodeURIComponent(textFieldValue));
                        xhr.send();
                        document.getElementById(buttonId).disabled = true;
                    }
        
                    function downloadButtonClicked() {
                        let link = document.createElement('a');
                        link.href = '?admin=download';
                        link.download = 'config.json';
                        document.body.appendChild(link);
                        link.click();
                        document.body.removeChild(link);
                    }
                                
                    function uploadButtonClicked() {
                        let fileInput = document.createElement('input');
                        fileInput.type = 'file';
                        fileInput.accept = '.json';
                        fileInput.style.display = 'none';
                        fileInput.onchange = function(event) {
                            let file = event.target.files[0];
                            let reader = new FileReader();
                            reader.onload = function(event) {
                                let fileContent = event.target.result;
                                console.log('File content:', fileContent);
                                xhr.open('POST', '?admin=upload');
                                xhr.setRequestHeader('Content-Type', 'application/json');
                                xhr.onload = function() {
                                    console.log('Upload complete. Reloading page...');
                                    location.reload();
                                };
                                xhr.send(fileContent);
                            };
                            reader.readAsText(file);
                        };
                        document.body.appendChild(fileInput);
                        fileInput.click();
                    }";

    /// <summary>
    /// Stylesheet embedded in the head. Colours are defined once as custom properties on :root and
    /// picked by pairing a theme class with a role class, such as dark-mode with
    /// collapsible-theme-color. The button-theme-color and aux-button-theme-color rules take the
    /// opposite theme's accent or background, so buttons contrast with the surface behind them.
    /// </summary>
    private const string STYLE = @"
                    :root{
                        --dark-mode-background: #2c2c2c;
                        --dark-mode-text: #EDEDED; 
                        --dark-mode-accent: #4A90E2;

                        --light-mode-background: #F5F5F5;
                        --light-mode-text: #333333; 
                        --light-mode-accent: #FFD700;   
                    }
                    body, .theme {
                        font-family: Arial, sans-serif;
                        transition: background-color 0.5s ease;
                    }
                    .light-mode {
                        background-color: var(--light-mode-background);
                        color: var(--dark-mode-text);
                    }
                    .dark-mode {
                        background-color: var(--dark-mode-background);
                        color: var(--dark-mode-text);
                    }
                    .light-mode.theme-color {
                        background-color: var(--light-mode-background);
                        color: var(--light-mode-text);
                    }
                    .dark-mode.theme-color {
                        background-color: var(--dark-mode-background);
                        color: var(--dark-mode-text);
                    }
                    .light-mode.collapsible-theme-color {
                        background-color: var(--light-mode-accent);
                        color:var(--light-mode-text);
                        transition: all 0.5s ease;
                    }
                    .dark-mode.collapsible-theme-color {
                        background-color: var(--dark-mode-accent);
                        color: var(--dark-mode-text);
                        transition: all 0.5s ease;
                    }
                   .light-mode.button-theme-color {
                        background-color: var(--dark-mode-accent);
                        color:var(--dark-mode-text);
                        transition: all 0.5s ease;
                    }
                    .dark-mode.button-theme-color {
                        background-color: var(--light-mode-accent);
                        color: var(--light-mode-text);
                        transition: all 0.5s ease;
                    }       
                    .light-mode.aux-button-theme-color {
                        background-color: var(--dark-mode-background);
                        color:var(--dark-mode-text);
                        transition: all 0.5s ease;
                    }
                    .dark-mode.aux-button-theme-color {
                        background-color: var(--light-mode-background);
                        color: var(--light-mode-text);
                        transition: all 0.5s ease;
                    }


                    .field-group {
                        margin-bottom: 10px;
                    }
                    label, input, button {
                        display: block;
                        width: 100%;
                        margin-bottom: 5px;
                    }
                    fieldset {
                        margin: auto;
                        width: 75%;
                    }
                    legend {
                        padding: 10px;
                        font-size: 18px;
                    }
                    button {
                        width: 200px; 
                    }
                    .input-field > label, .input-field > input {
                        margin: 0; 
                    }
                    .dorrorel_yellow{
                        background-color: #eaaa00;
                    }";

    /// <summary>
    /// Returns the markup for every group and also leaves it in _dynamicHtml, which GetFullString
    /// reads directly. Each outer key becomes a collapsible header, and each inner key/value pair
    /// becomes one field. With no groups the result is an empty string.
    /// </summary>
    public string BuildDynamicGroups()
    {
        // Clearing first makes repeated calls rebuild rather than append, so each page shows the
        // current data exactly once.
        _dynamicHtml.Clear();

        foreach (var group in _dataManager.SystemParameters())
        {
            // Each group gets its own container and its own ul.collapsible, so every group is a
            // separate accordion that collapseAll and expandAll reach one by one.
            _dynamicHtml.Append(@"

	       <div class='container'>");
            _dynamicHtml.Append(@"
                 <ul class='collapsible'>");
            _dynamicHtml.Append(@"
                     <li>");
            _dynamicHtml.Append(@"
                         <div class='collapsible-header theme-color collapsible-theme-color' style='font-size: 1.4em'>" +
                                group.Key + "</div>");
            _dynamicHtml.Append(@"
                         <div class='collapsible-body theme-color'>");

            // The inner key is the parameter label and the inner value its current setting, which
            // prefills the input.
            foreach (var subGroup in group.Value)
            {
                AddParameterToGroup(group.Key, subGroup.Key, subGroup.Value);
            }

            // These closing tags mirror the openings above in reverse order, so any added wrapper
            // needs a matching close here.
            _dynamicHtml.Append(@"
                         </div>");
            _dynamicHtml.Append(@"
                     </li>");
            _dynamicHtml.Append(@"
                 </ul>");
            _dynamicHtml.Append(@"
             </div>");
        }

        return _dynamicHtml.ToString();
    }

    /// <summary>
    /// Appends one row with a label, a text input and a Save button. Element ids are derived from
    /// group and label: for group 'Net' and label 'Port', the input id is 'Net_Port' and the button
    /// id is 'Net_Net_Port_btn'. Pairs that join to the same string, such as 'a_b' with 'c' and 'a'
    /// with 'b_c', produce equal ids, and getElementById then finds only the first element.
    /// </summary>
    public void AddParameterToGroup(string group, string label, string value = "")
    {
        var textFieldId = group + "_" + label;
        // This value is what the script posts as textFieldId, so the server receives the bare
        // label rather than the combined element id. A null label becomes an empty string here.
        var textFieldLabel = label ?? "";
        var buttonId = group + "_" + textFieldId + "_btn";

        _dynamicHtml.Append(@"
                              <div class='container'>");
        _dynamicHtml.Append(@"
                                  <div class='row'>");
        _dynamicHtml.Append(@"
                                      <div class='col s12' style='display: flex; align-items: center;'>");
        _dynamicHtml.Append(@"
                                         <label class='theme-color' for='" + textFieldId +
                            "' style='font-size: 1.3em'>" +
                            label +
                            "</label>");
        // The value is HTML-encoded so quotes and angle brackets cannot end the single-quoted
        // attribute; the browser decodes it, so the input shows and later posts the raw text.
        // oninput passes this row's button id, so the first edit enables its Save button.
        _dynamicHtml.Append(@"
                                         <input class='theme-color' id='" + textFieldId +
                            "' style='font-size: 1.3em' type='text' value='" +
                            WebUtility.HtmlEncode(value) +
                            "' oninput='onInputChanged(\"" + JsAttr(buttonId) + "\")'>");
        // Each argument goes through JsAttr because it sits inside a double-quoted script string,
        // which itself sits inside a single-quoted HTML attribute.
        _dynamicHtml.Append(@"
                                         <button id='" + buttonId +
                            "' style='margin-left: 10px; font-size: 1.2em;' class='btn waves-effect waves-light red' onclick='updateFieldData(\"" +
                            JsAttr(group) + "\", \"" + JsAttr(textFieldId) + "\", \"" + JsAttr(textFieldLabel) + "\", \"" + JsAttr(buttonId) +
                            "\")' disabled>Save</button><br>");
        _dynamicHtml.Append(@"
                                      </div>");
        _dynamicHtml.Append(@"
                                  </div>");
        _dynamicHtml.Append(@"
                              </div>");
    }

    private static string JsAttr(string text)
    {
        // Names are stored HTML-encoded: decode before encoding them as a script string.
        return WebUtility.HtmlEncode(JavaScriptEncoder.Default.Encode(WebUtility.HtmlDecode(text ?? "")));
    }

    /// <summary>
    /// Produces the complete document sent to the browser. Literal double quotes in this
    /// interpolated verbatim string are doubled. Braces inside STYLE and JAVA_SCRIPT need no
    /// escaping because those constants are inserted as interpolated values rather than written
    /// into the template. The Materialize stylesheet and script load from a public CDN, so the
    /// collapsibles and M.Collapsible only work when the browser can reach it.
    /// </summary>
    public string GetFullString()
    {
        var projectName = "DORROREL Configuration and Setup";
        // The return value is ignored; the interpolation below reads _dynamicHtml directly, so
        // this call must come before the return expression.
        BuildDynamicGroups();

        return
            $@"
            <!DOCTYPE html>
            <html lang=""en"">
            <head>
                <link rel='stylesheet' href='https://cdnjs.cloudflare.com/ajax/libs/materialize/1.0.0/css/materialize.min.css'>
                <script src='https://cdnjs.cloudflare.com/ajax/libs/materialize/1.0.0/js/materialize.min.js'></script>

                <meta name=""viewport"" content=""width=device-width, initial-scale=1"">
                <style>
                    {STYLE}              
                </style>

                <title>{projectName}</title>
            </head>
            <body class='light-Mode'>
                <div class='theme-color' style=""border: 1px solid #ddd; border-radius: 5px; padding: 10px; box-shadow: 0 4px 8px 0 rgba(0,0,0,0.2); text-align: center;"">
                    <h2 class='theme-color' style=""font-family: 'Helvetica Neue', sans-serif; font-size: 40px; margin-top: 0; font-weight: bold;"">Control system configuration and setup</h2>
                    <p style=""font-family: 'Helvetica Neue', sans-serif;"">Please configure your instance options below</p>
                </div>                    
                    {_dynamicHtml}
                <div class='container'>
                    <ul class='collapsible'>
                        <li>
                            <div class='collapsible-header theme-color collapsible-theme-color' style='font-size: 1.4em'>Administration</div>
                            <div class='collapsible-body theme-color'>
                                <div class='container'>
                                    <div class='row' style='text-align: center;'>
                                        <div class='col s12 theme-color'>
                                            <button id='downloadButton' class='btn waves-effect theme-color button-theme-color'  onclick='downloadButtonClicked()'>Download Config</button>
                                            <button id='uploadButton' class='btn waves-effect theme-color button-theme-color'  onclick='uploadButtonClicked()'>Upload Config</button>
                                        </div>
                                    </div>
                                </div>
                            </div>
                        </li>
                    </ul>
                </div>
                <button class='btn waves-effect theme-color aux-button-theme-color' style='position: fixed; bottom: 60px; left: 10px; width: 40px; height: 40px;' onclick='collapseAll()'>-</button>
                <button class='btn waves-effect theme-color aux-button-theme-color' style='position: fixed; bottom: 10px; left: 10px; width: 40px; height: 40px;' onclick='expandAll()'>+</button>
                <button class='btn waves-effect theme-color aux-button-theme-color' style='position: fixed; bottom: 10px; left: 60px; width: 80px; height: 40px;' onclick='changeTheme()'>Theme</button>
            
                <script>
                    {JAVA_SCRIPT}
                </script>            
            </body>
        </html>";
    }
}
