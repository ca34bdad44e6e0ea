using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Reflection;
using System.IO;
using GARRETRA.SharedUI;
using GARRETRA.EG.ProjectElements;
using GARRETRA.Shared.AddIns;
using log4net;
using System.Xml;

namespace GARRETRA.Tasks.ItrmGallery
{
    /// <summary>
    /// Button enabling is recomputed from the two validation methods after every page move and
    /// every page state change, and the metadata write happens only from OnFinish or the batch
    /// entry point.
    /// </summary>
    public class GalleryWizard : Wizard2
    {
        //hold on to pages because they keep state info when we hid them
        GalleryReportDefinitionPage _galleryReportDefinitionPage = null;
        /// <summary>
        /// Its GalleryTaskModel is read directly by GalleryGalleryTasksPage_ValidateProperties, so
        /// the checked-task test uses the page's copy of the model rather than the wizard's field.
        /// </summary>
        GalleryGalleryTasksPage _galleryGalleryTasksPage = null;

        //access data model
        GalleryModel _galleryTaskModel = null;

        /// <summary>
        /// Set only by CheckForDuplicateReportDefinitionName: true after its metadata query throws,
        /// false after it completes. OnFinish reads it right after that call to choose between
        /// showing the confirmation and sending the user back to the first page.
        /// </summary>
        private bool _metadataFolderDoesNotExist = false;

        // run in batch stuff
        bool _runningInBatch = false;
        /// <summary>
        /// This flag and the two message fields hold the outcome of a batch write. They are
        /// assigned only inside WriteReportDefinitionToMetadata while _runningInBatch is true, and
        /// are then copied out by RunBatchWriteReportDefinitionToMetadata. While _runningInBatch is
        /// true, every message box in the check and write paths is skipped.
        /// </summary>
        bool _runningInBatchSuccess = false;
        string _successMessage;
        string _errorMessage;

        /// <summary>
        /// Set on each write to the executing assembly's name plus .Config.xml, placed in the
        /// folder returned by ApplicationDataFolder; an assembly named X gives X.Config.xml.
        /// </summary>
        private string _configFileName = null;
        private string _configFileFullName = null;

        /// <summary>
        /// Reloaded from the config file on every write. Only UseSuppliedAuthor and SuppliedAuthor
        /// are read, to choose the ReportAuthor value over the user name held in the task state.
        /// </summary>
        private GalleryUserSettings _settings;

        /// <summary>
        /// Receives only debug output: the stored text read back after a write, or the message of a
        /// failed read-back.
        /// </summary>
        private static ILog _logger = LogManager.GetLogger(typeof(GalleryWizard));

        /// <summary>
        /// Requires a non-null model. The Next-button check at the end of the constructor
        /// dereferences GalleryTaskModel.GalleryTaskState before OnLoad's null test ever runs, and
        /// if the state already holds a path, that check queries the metadata server during
        /// construction.
        /// </summary>
        public GalleryWizard(GalleryModel taskModel)
        {
            // Assigned before the pages are built so that the validation at the end of the
            // constructor sees it.
            _galleryTaskModel = taskModel;
            InitializeComponent();
            
            // Set the icon        
            this.Icon = new Icon(Assembly.GetExecutingAssembly().
               GetManifestResourceStream(@"GARRETRA.Tasks.ItrmGallery.ItrmGallery.ico"));

            this.Text = Strings.GalleryWizard_Title;

            //define wizard characteristics
            this.UseSaveButton = true;
            // Save stays disabled until OnNext enters the tasks page.
            this.ButtonSave.Enabled = false;
            this.HelpTextBox.Visible = false;  //we don't want this extra area

            //Create and add first page
            _galleryReportDefinitionPage = new GalleryReportDefinitionPage();
            _galleryReportDefinitionPage.Visible = true;            //because of problem with SharedUI
            _galleryReportDefinitionPage.PageDescription = Strings.GalleryNameAndDescriptionPage_PageDescription;
            // Handlers are attached before AddPage, so any VisibleChanged or StateChanged the page
            // raises once added goes through the wizard's model-sharing handlers.
            _galleryReportDefinitionPage.VisibleChanged += new EventHandler(galleryReportDefinitionPage_VisibleChanged);
            _galleryReportDefinitionPage.StateChanged += new System.EventHandler<PageStateChangedEventArgs>(galleryReportDefinitionPage_StateChanged);
            AddPage(_galleryReportDefinitionPage);

            //create and add the second page
            _galleryGalleryTasksPage = new GalleryGalleryTasksPage();
            _galleryGalleryTasksPage.Visible = false;           //because of problem with SharedUI
            _galleryGalleryTasksPage.PageDescription = Strings.GalleryGalleryTasksPage_PageDescription;
            _galleryGalleryTasksPage.VisibleChanged += new EventHandler(galleryGalleryTasksPage_VisibleChanged);
            _galleryGalleryTasksPage.StateChanged += new System.EventHandler<PageStateChangedEventArgs>(galleryGalleryTasksPage_StateChanged);
            AddPage(_galleryGalleryTasksPage);

            this.ActivePageIndex = 0;
            // Next starts enabled only when the state already holds a path that resolves on the
            // server and a non-empty name.
            this.ButtonNext.Enabled = GalleryReportDefinitionPage_ValidateProperties();

            // run in batch stuff: initialze run in batch variables
            _runningInBatch = false;
            _errorMessage = "";
            _successMessage = "";
        }

        // the data model shared with the pages
        public GalleryModel GalleryTaskModel
        {
            get { return _galleryTaskModel; }
            set { _galleryTaskModel = value; }
        }

        /// <summary>
        /// Closes the wizard before use when the current process flow has no task the helper
        /// accepts for this gallery; both casings of the task name are passed to the check.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (GalleryTaskModel != null)
            {
                // instantiate itrm wrapper
                ITRMHelper itrmutil = new ITRMHelper(GalleryTaskModel.Consumer);

                List<string> checkTaskList = new List<string>();
                checkTaskList.Add(GalleryState.ITRMGALLERY_TASKNAME1);
                checkTaskList.Add(GalleryState.ITRMGALLERY_TASKNAME2);
                if (!itrmutil.ProcessFlowHasValidTaskForITRMGallery(checkTaskList))
                {
                    MessageBox.Show(Strings.GalleryWizard_NeedValidTaskMessage);
                    // Setting DialogResult on a form shown modally closes it, so the wizard ends
                    // with Cancel right after the message.
                    this.DialogResult = DialogResult.Cancel;
                }


            }

        }



        protected override void OnNext()
        {
            // The switch below reads ActivePageIndex after base.OnNext has run, and sets the
            // buttons for the page found there.
            base.OnNext();

            //update button enabled
            switch (this.ActivePageIndex)
            {
                case 0:     //Source page
                    // Next depends on the path and name checks, which may query the metadata
                    // server again.
                    this.ButtonNext.Enabled = GalleryReportDefinitionPage_ValidateProperties();
                    this.ButtonSave.Enabled = false;
                    this.ButtonFinish.Enabled = false;
                    break;
                case 1:     //Gallery page
                    this.ButtonNext.Enabled = false;    //we are maxed out here....
                    this.ButtonSave.Enabled = true;     // now we can save...
                    // Finish needs at least one checked task, while Save is enabled regardless of
                    // that check.
                    this.ButtonFinish.Enabled = GalleryGalleryTasksPage_ValidateProperties();
                    break;
            }
        }

        protected override void OnBack()
        {
            base.OnBack();

            // Only a return to page 0 needs handling: Save and Finish apply to the tasks page
            // alone, and Next is left as it was.
            switch (this.ActivePageIndex)
            {
                case 0:     //Report Definition page
                    this.ButtonSave.Enabled = false;
                    this.ButtonFinish.Enabled = false; 
                    break;
            }

        }

        /* mark the task saved and check for a renamed task label */
        protected override void OnSave()
        {
            base.OnSave();

            // The saved flag is set before the label check so the helper sees the task as saved.
            this.GalleryTaskModel.GalleryTaskState.GalleryTaskSaved = true;

            // clean up any stale references left over from renaming our gallery task

            // instantiate itrm wrapper
            ITRMHelper itrmutil = new ITRMHelper(GalleryTaskModel.Consumer);

            // Passes the report definition name currently held in state. OnFinish calls OnSave
            // before writing, so this runs ahead of every interactive metadata write.
            itrmutil.CheckForTaskLabelChange(GalleryTaskModel.GalleryTaskState.GalleryReportDefinitionName);

        }

        protected override void OnFinish()
        {
            // Clears the batch flag so an earlier batch run on this instance cannot suppress the
            // dialogs shown here.
            _runningInBatch = false;

            // Timing starts before the first metadata query, so the recorded span covers the
            // duplicate check, the user's time at the confirmation dialog and the write.
            DateTime wizOnFinishStart = DateTime.Now;
            String confirmMsg = "";

            // The check must run first: it chooses the confirmation text and also sets
            // _metadataFolderDoesNotExist, which decides whether any confirmation is shown. A true
            // result means a Document with this name exists in the folder, and its id has been
            // stored for the update path.
            if (CheckForDuplicateReportDefinitionName())
            {
                // report with that name already exists -- send user warning about the possiblity of overwrite
                confirmMsg = string.Format("{0}\n{1}", string.Format(Strings.GalleryWizard_ConfirmUpdateFinish1, GalleryTaskModel.GalleryTaskState.GalleryReportDefinitionName, GalleryTaskModel.GalleryTaskState.GalleryReportMetadataPath), Strings.GalleryWizard_ConfirmUpdateFinish2);
            }
            else // report doesn't exist -- let user know going to add it
            {
                confirmMsg = Strings.GalleryWizard_ConfirmAddFinish;
            }

            // When the folder lookup failed, the check has already reported it and cleared the
            // path and repository id, so the user is sent back to the first page instead.
            if (!_metadataFolderDoesNotExist)
            {
                DialogResult dlgRslt = MessageBox.Show(confirmMsg, "", MessageBoxButtons.OKCancel, MessageBoxIcon.Information);

                // user clicked OK
                if (dlgRslt == DialogResult.OK)
                {
                    // OnSave runs before the write so the task is flagged saved and the label
                    // check has run even if the write then fails.
                    OnSave();

                    this.Cursor = Cursors.WaitCursor;

                    // The write repeats the duplicate check, so the server is queried twice on a
                    // confirmed finish. Update and add failures are caught and shown inside the
                    // write, so they do not stop base.OnFinish below.
                    WriteReportDefinitionToMetadata();

                    this.Cursor = Cursors.Default;

                    base.OnFinish();

                    // add timing stuff
                    ITRMHelper itrmutil = new ITRMHelper(GalleryTaskModel.Consumer);
                    DateTime wizOnFinishEnd = DateTime.Now;
                    // The span is recorded only when the user confirmed; a cancelled confirmation
                    // records nothing.
                    itrmutil.SetExecutionTimeSpan(wizOnFinishEnd - wizOnFinishStart);
                }
            }
            else
            {
                // The failed check set the path to null, so Next stays disabled until a new path
                // validates.
                this.ActivePageIndex = 0;
                this.ButtonNext.Enabled = false;
            }
        }

        /* need help! */
        protected override void OnHelp()
        {
            base.OnHelp();

            // instantiate itrm wrapper
            ITRMHelper itrmutil = new ITRMHelper(GalleryTaskModel.Consumer);

            //BaseDirectory: base directory used to probe for application assemblies
            string currDir = AppDomain.CurrentDomain.BaseDirectory;
            // The help folder is the application's base directory with custom appended directly,
            // with no separator added.
            string customHelpFilePath = String.Format("{0}{1}", currDir, "custom");

            // now have help point to custom/itrm_gallerytask.chm
            string saveHelpFilePath = itrmutil.GetHelpFilePath();
            // The helper's current help path and file name are saved here and restored after the
            // topic is shown, so the switch to the fixed help file is temporary.
            string saveHelpFileName = itrmutil.GetHelpFileName();
            //Here, we use a fixed help file
            string customHelpFileName = "itrm_gallerytask.chm";
            itrmutil.SetHelpFilePath(customHelpFilePath);
            itrmutil.SetHelpFileName(customHelpFileName);
            // Each page maps to its own topic inside the same compiled help file; any other page
            // index shows nothing.
            switch (this.ActivePageIndex)
            {
                case 0:     // Report Definition help
                    // the jump into the help file also uses the related help file name, thus you need "file:" or the
                    // name of the help file you want to use
                    itrmutil.ShowHelpTopic(this, "itrm_gallerytask.chm" + "::/taskhelp/ITRM_GalleryTask_Name.html", true);
                    break;
                case 1:     // Gallery Tasks help
                    itrmutil.ShowHelpTopic(this, "itrm_gallerytask.chm" + "::/taskhelp/ITRM_GalleryTask_Options.html", true);
                    break;
            }

            // Restoring after ShowHelpTopic returns leaves the helper's help settings as they were
            // before Help was pressed.
            itrmutil.SetHelpFilePath(saveHelpFilePath);
            itrmutil.SetHelpFileName(saveHelpFileName);
        }

        /// <summary>
        /// Returns true only when the stored path resolves on the server and the name is non-empty.
        /// As a side effect, a successful path check writes the repository and folder ids into the
        /// task state, which the duplicate-name check and the add path later read.
        /// </summary>
        private bool GalleryReportDefinitionPage_ValidateProperties()
        {
            // put here because we use to call from galleryreportdefinitionpage and push error
            // messages up, but page state means we call these three times for the EG name change problem
            bool validPage = false;

            // Null and empty paths return false without contacting the server.
            if (GalleryTaskModel.GalleryTaskState.GalleryReportMetadataPath != null)
            {
                if (GalleryTaskModel.GalleryTaskState.GalleryReportMetadataPath != "")
                {
                    if (IsValidGalleryMetadataPath(GalleryTaskModel.GalleryTaskState.GalleryReportMetadataPath) && IsValidGalleryReportDefinitionName(GalleryTaskModel.GalleryTaskState.GalleryReportDefinitionName))
                    {
                        validPage = true;
                    }
                    else if (!IsValidGalleryMetadataPath(GalleryTaskModel.GalleryTaskState.GalleryReportMetadataPath))
                    {
                        // The path check runs a second time here when the combined test failed,
                        // repeating its server queries. Only a failing path is cleared to null, so
                        // later calls skip the server; when only the name is empty, the path is
                        // kept.
                        GalleryTaskModel.GalleryTaskState.GalleryReportMetadataPath = null;
                    }
                }
            }

            return validPage;
        }

        private bool GalleryGalleryTasksPage_ValidateProperties()
        {
            // True when at least one task in the page's model is checked; an empty task list gives
            // false.
            bool validPage = false;

            // if we are at least one task represented by our TickBoxContainer, we at least
            // have a chance of completing our gallery task
            foreach (GalleryReportTask grt in _galleryGalleryTasksPage.GalleryTaskModel.GalleryTaskState.GalleryReportTaskList)
            {
                if (grt.ReportTaskChecked)
                {
                    validPage = true;
                }
            }

            return validPage;
        }


        /// <summary>
        /// Looks up the stored folder's direct members and returns true when a Document there has
        /// exactly the stored name, using case-sensitive ordinal equality. On a match, that
        /// Document's id is recorded in the task state, and GalleryTaskReportExists mirrors the
        /// result of every completed query. If the repository id, folder id or name is empty, no
        /// query runs and the initial true is returned unchanged.
        /// </summary>
        private bool CheckForDuplicateReportDefinitionName()
        {
            // we verify the path is good further down the line -- if the folderid got set (in the valid....
            // function) then the path checks out.  this check makes sure the name isn't taken already in the target folder

            bool validForDuplicateName = true;

            //Assuming that everything else has been validated, now verify that the
            //path location specified will be valid
            if ((!string.IsNullOrEmpty(GalleryTaskModel.GalleryTaskState.GalleryTaskReportRepositoryID)) &&
                (!string.IsNullOrEmpty(GalleryTaskModel.GalleryTaskState.GalleryTaskReportFolderID)) &&
                (!string.IsNullOrEmpty(GalleryTaskModel.GalleryTaskState.GalleryReportDefinitionName)))
            {
                try
                {
                    // instantiate itrm wrapper
                    ITRMHelper itrmutil = new ITRMHelper(GalleryTaskModel.Consumer);

                    SASOMI.IOMI omiconnection = (SASOMI.IOMI)itrmutil.GetOMIConnection();

                    // A Tree request addressed by folder id; the reply's member Documents are read
                    // next.
                    string getReportDefinitionsXML = string.Format("<Tree Id=\"{0}\"/>", GalleryTaskModel.GalleryTaskState.GalleryTaskReportFolderID);
                    string getReportDefinitionsReturn = "";
                    omiconnection.GetMetadata(getReportDefinitionsXML, out getReportDefinitionsReturn, "GARRETRA", 0x01,"");
                    XmlDocument getReportDefinitionsReturnXMLDoc = new XmlDocument();
                    getReportDefinitionsReturnXMLDoc.LoadXml(getReportDefinitionsReturn);

                    // I believe this will find all the report definitions in the folder level -- not multiple levels -- but the path
                    // check was done at the previous page
                    XmlNodeList foundReportDefinitionNodes = getReportDefinitionsReturnXMLDoc.SelectNodes("/Tree/Members/Document");

                    bool foundMatch = false;
                    string foundMatchId = "";

                    for (int i = 0; i < foundReportDefinitionNodes.Count; i++)
                    {
                        // A Document node without a Name attribute throws here, and the catch then
                        // treats the folder as unusable.
                        string workingReportDefinitionName = foundReportDefinitionNodes[i].Attributes["Name"].InnerText;

                        // there is already a notion that we can't have duplicate task names in the same process flow,
                        // so the fold where we store stuff is tied to project but not project/process flow...
                        if (workingReportDefinitionName == GalleryTaskModel.GalleryTaskState.GalleryReportDefinitionName)
                        {
                            foundMatchId = foundReportDefinitionNodes[i].Attributes["Id"].InnerText;
                            foundMatch = true;
                            GalleryTaskModel.GalleryTaskState.GalleryTaskReportMetadataID = foundMatchId;
                            // Stops at the first match, so when names repeat, the earliest member
                            // in the reply supplies the id.
                            break;
                        }
                    }

                    GalleryTaskModel.GalleryTaskState.GalleryTaskReportExists = foundMatch;
                    validForDuplicateName = foundMatch;
                    // Reset here so a folder that failed earlier but resolves now lets OnFinish
                    // proceed.
                    _metadataFolderDoesNotExist = false;

                }
                catch 
                {
                    // Any failure in connecting, querying or parsing is treated as an unusable
                    // folder. The message is shown only interactively, and clearing the path and
                    // repository id forces the first page to validate again before Finish.
                    validForDuplicateName = false;

                    if (!_runningInBatch)
                    {
                        MessageBox.Show(string.Format(Strings.GalleryWizard_ProblemFindingReportDefinitionMessage, GalleryTaskModel.GalleryTaskState.GalleryReportDefinitionName, GalleryTaskModel.GalleryTaskState.GalleryReportMetadataPath));
                    }

                    GalleryTaskModel.GalleryTaskState.GalleryTaskReportExists = false;
                    GalleryTaskModel.GalleryTaskState.GalleryTaskReportMetadataID = null;
                    GalleryTaskModel.GalleryTaskState.GalleryReportMetadataPath = null;
                    GalleryTaskModel.GalleryTaskState.GalleryTaskReportRepositoryID = null;
                    _metadataFolderDoesNotExist = true;

                }

            }

            return validForDuplicateName;
        }

        /// <summary>
        /// Only null and empty are rejected; a name made of spaces passes.
        /// </summary>
        private bool IsValidGalleryReportDefinitionName(string name)
        {
            bool isValid = false;

            // we could do more stringent validation here if we wanted;
            if (!string.IsNullOrEmpty(name))
            {
                isValid = true;
            }

            return isValid;

        }

        /// <summary>
        /// Resolves a slash-separated folder path such as /Root/Sub to a folder Tree id through a
        /// chain of server queries, storing the repository id and the resulting folder id in the
        /// task state. Any exception along the way, including a missing node that makes
        /// SelectSingleNode return null, is caught and gives false.
        /// </summary>
        private bool IsValidGalleryMetadataPath(string path)
        {
            bool isValid = false;


            if (!string.IsNullOrEmpty(path))
            {
                try
                {
                    // instantiate itrm wrapper
                    ITRMHelper itrmutil = new ITRMHelper(GalleryTaskModel.Consumer);

                    SASOMI.IOMI omiconnection = (SASOMI.IOMI)itrmutil.GetOMIConnection();

                    //obtain our target repository object id
                    omiconnection.GetMetadataObjects("A0000001.A0000001", "RepositoryBase", out string getRepositoriesReturn, "REPOS", 0x00, "");

                    // The first RepositoryBase in the reply is taken as the target. Its id is
                    // stored before any folder step, so it stays set even when a later step fails.
                    XmlDocument getRepositoriesReturnXMLDoc = new XmlDocument();
                    getRepositoriesReturnXMLDoc.LoadXml(getRepositoriesReturn);
                    string foundRepositoryId = getRepositoriesReturnXMLDoc.SelectSingleNode("/Objects/RepositoryBase").Attributes["Id"].InnerText;
                    _galleryTaskModel.GalleryTaskState.GalleryTaskReportRepositoryID = foundRepositoryId;

                    // make sure the Folder type definition is there
                    XmlDocument getFolderTypeReturnXMLDoc = new XmlDocument();
                    // The Folder type definition only has to exist: its id goes to a discard, and
                    // a missing node throws and yields false.
                    omiconnection.GetMetadataObjects(foundRepositoryId,
                                                     "TypeDefinition",
                                                     out string getFolderTypeReturn,
                                                     "GARRETRA",
                                                     0x8018C,
                                                     "<Options><XMLSelect search=\"*[@TypeName='Folder' or @TypeName=:'Folder.']\"/><Templates><TypeDefinition Id=\"\" TypeName=\"\" MetadataType=\"\"/></Templates></Options>");
                    getFolderTypeReturnXMLDoc.LoadXml(getFolderTypeReturn);
                    string _ = getFolderTypeReturnXMLDoc.SelectSingleNode("/Objects/TypeDefinition[@TypeName='Folder']").Attributes["Id"].InnerText;

                    // have to get the BIP Service information
                    XmlDocument getBIPReturnXMLDoc = new XmlDocument();
                    // The BIP Service software component owns the root folder trees, and its id
                    // anchors the root-folder query below.
                    omiconnection.GetMetadataObjects(foundRepositoryId,
                                                     "SoftwareComponent",
                                                     out string getBIPReturn,
                                                     "GARRETRA",
                                                     0x80,
                                                     "<Options><XMLSelect search=\"*[@Name='BIP Service']\"/></Options>");
                    getBIPReturnXMLDoc.LoadXml(getBIPReturn);
                    string foundBIPId = getBIPReturnXMLDoc.SelectSingleNode("/Objects/SoftwareComponent[@Name='BIP Service']").Attributes["Id"].InnerText;

                    // get our repository info
                    //if no path given, we assume folder is directly beneath the repository root.
                    string[] parsedPath = path.Split('/');
                    // A leading slash gives an empty first element, so parsedPath[1] is the root
                    // folder. /Shared/Reports splits into an empty string, Shared and Reports, a
                    // length of 3. A path with no slash has one element, so this index throws and
                    // the catch returns false.
                    string rootFolder = parsedPath[1];
                    string actualFolderName = parsedPath[parsedPath.Length - 1];

                    XmlDocument getFolderTreeReturnXMLDoc = new XmlDocument();
                    string getFolderTreeXML = string.Format("<SoftwareComponent Id=\"{0}\"><SoftwareTrees search=\"@Name='{1}' and @PublicType='Folder'\"/></SoftwareComponent>",
                                                            foundBIPId, XmlEscape(rootFolder));
                    // Finds the root folder by name among the component's SoftwareTrees, and the
                    // first Tree in the reply is taken.
                    omiconnection.GetMetadata(getFolderTreeXML,
                                              out string getFolderTreeReturn,
                                              "GARRETRA", 0x04,
                                              "<Options><Templates><Tree Id=\"\" Name=\"\" Desc=\"\" PublicType=\"\" UsageVersion=\"\" MetadataCreated=\"\" MetadataUpdated=\"\" /></Templates></Options>");
                    getFolderTreeReturnXMLDoc.LoadXml(getFolderTreeReturn);
                    string foundRootFolderId = getFolderTreeReturnXMLDoc.SelectSingleNode("/SoftwareComponent/SoftwareTrees/Tree").Attributes["Id"].InnerText;

                    // Length 2 means the path names only the root folder, for example /Reports, so
                    // the root tree itself becomes the target folder.
                    if (parsedPath.Length == 2)
                    {
                        if (foundRootFolderId.Length > 0)
                        {
                            isValid = true;
                            GalleryTaskModel.GalleryTaskState.GalleryTaskReportFolderID = foundRootFolderId;
                        }
                        else
                        {
                            isValid = false;
                        }
                    }
                    else if (parsedPath.Length > 2)
                    {
                        // create the appropriate GetMetadataObjects datarequest so we can find the folder we are
                        // looking for...
                        StringBuilder getSecondLevelXML = new StringBuilder();
                        // Builds an XMLSelect that finds the last path element by name and ties it
                        // to its ancestors through nested ParentTree steps, ending at the root
                        // tree's id, so a folder with the same name elsewhere does not match.
                        getSecondLevelXML.Append("<Options><XMLSelect search=\"*");
                        getSecondLevelXML.Append(string.Format("[@Name='{0}' and (@PublicType='Folder' or @PublicType=:'Folder.')]",
                                                 XmlEscape(parsedPath[parsedPath.Length - 1])));

                        if (parsedPath.Length == 3)
                        {
                            // Length 3: the folder's direct parent must be the root tree.
                            getSecondLevelXML.Append(string.Format("[ParentTree/Tree[@Id='{0}']]\"/>",
                                                     foundRootFolderId));
                        }
                        else if (parsedPath.Length > 3)
                        {
                            // Longer paths walk upward. For /R/A/B/C (length 5), the filter
                            // requires C, whose parent is B, whose parent is A, whose parent has
                            // the root's id; the loop covers indexes from Length-3 down to 2, here
                            // only A.
                            getSecondLevelXML.Append(string.Format("[ParentTree/Tree[@Name='{0}' and @PublicType='Folder']",
                                                     XmlEscape(parsedPath[parsedPath.Length - 2])));
                            for (int i = parsedPath.Length - 3; i > 1; i--)
                            {
                                getSecondLevelXML.Append(string.Format("/ParentTree/Tree[@Name='{0}' and @PublicType='Folder']",
                                                         XmlEscape(parsedPath[i])));
                            }
                            getSecondLevelXML.Append(string.Format("/ParentTree/Tree[@Id='{0}']]\"/>",
                                                     foundRootFolderId));
                        }
                        getSecondLevelXML.Append("<Templates><Tree Id=\"\" Name=\"\" Desc=\"\" PublicType=\"\" " +
                                                 "UsageVersion=\"\" MetadataCreated=\"\" MetadataUpdated=\"\"/></Templates></Options>");

                        // Wraps the select in a raw GetMetadataObjects request sent through
                        // DoRequest, so the reply is nested under a GetMetadataObjects element,
                        // unlike the direct calls above.
                        StringBuilder getFolderXML = new StringBuilder();
                        getFolderXML.Append("<GetMetadataObjects>");
                        getFolderXML.Append(string.Format("<ReposId>{0}</ReposId>", foundRepositoryId));
                        getFolderXML.Append("<Type>Tree</Type>");
                        getFolderXML.Append("<NS>GARRETRA</NS>");
                        getFolderXML.Append("<Flags>388</Flags>");
                        getFolderXML.Append(getSecondLevelXML.ToString());
                        getFolderXML.Append("</GetMetadataObjects>");

                        omiconnection.DoRequest(getFolderXML.ToString(), out string getFolderReturn);
                        XmlDocument getFolderReturnXMLDoc = new XmlDocument();
                        getFolderReturnXMLDoc.LoadXml(getFolderReturn);
                        // The reply is searched by the folder name, and the first matching Tree
                        // supplies the folder id.
                        string actualFolderId = getFolderReturnXMLDoc.SelectSingleNode(
                            string.Format("/GetMetadataObjects/Objects/Tree[@Name='{0}']", actualFolderName)).Attributes["Id"].InnerText;

                        // don't actually need name and done already..., just checking to make sure it's there, confirming we can access it with
                        // these credentials (the actual write is done from the metadata object action, which has the correct credentials)
                        if (actualFolderId.Length > 0)
                        {
                            isValid = true;
                            // This folder id is what the duplicate-name query and the Trees
                            // reference of a newly added Document use.
                            GalleryTaskModel.GalleryTaskState.GalleryTaskReportFolderID = actualFolderId;
                        }
                        else
                        {
                            isValid = false;
                        }

                    }
                    else
                    {
                        isValid = false;
                    }

                }
                catch
                {
                    isValid = false;
                }
            }
            return isValid;
        }

        /// <summary>
        /// Runs the write with dialogs suppressed and copies the outcome into the caller's
        /// variables. The batch flag stays true afterwards until OnFinish resets it. Outcome fields
        /// the write did not assign keep their earlier values, which are empty strings after
        /// construction, and an exception raised outside the write's guarded update and add blocks
        /// reaches the caller directly.
        /// </summary>
        public void RunBatchWriteReportDefinitionToMetadata(ref bool runningInBatchSuccess, ref string errorMessage, ref string successMessage)
        {
            _runningInBatch = true;
            DateTime wizOnFinishStart = DateTime.Now;
            WriteReportDefinitionToMetadata();
            runningInBatchSuccess = _runningInBatchSuccess;
            errorMessage = _errorMessage;
            successMessage = _successMessage;
            // add timing stuff

            ITRMHelper itrmutil = new ITRMHelper(GalleryTaskModel.Consumer);

            DateTime wizOnFinishEnd = DateTime.Now;
            itrmutil.SetExecutionTimeSpan(wizOnFinishEnd - wizOnFinishStart);
        }


        /// <summary>
        /// Builds one GARRETRA macro program from the checked tasks and stores it. The header sets %let
        /// variables for the graph device, author, schedule, categories, keywords, names, expiry
        /// and description, then per-task data variables, GBARLINE and GTILE flags, and package
        /// start with an error check. The task code follows, then the package end, an error label
        /// and an exit label. The program is XML-escaped, cleaned and written into the Document's
        /// TextStore, either updating the Document found by the duplicate check or adding a new
        /// one.
        /// </summary>
        private void WriteReportDefinitionToMetadata()
        {

            // instantiate itrm wrapper
            ITRMHelper itrmutil = new ITRMHelper(GalleryTaskModel.Consumer);

            //configfile information setup
            _configFileName = string.Format("{0}.Config.xml", Assembly.GetExecutingAssembly().GetName().Name);
            // The folder returned by ApplicationDataFolder and the file name are joined with a
            // backslash.
            _configFileFullName = string.Format(@"{0}\{1}", itrmutil.ApplicationDataFolder(), _configFileName);

            _settings = new GalleryUserSettings();

            XmlDocument tmpXmlDoc = new XmlDocument();

            //load the previous settings
            if (File.Exists(_configFileFullName))
            {
                // An existing file is loaded and restored into the settings; otherwise defaults
                // are written to a new file so later runs find it. A malformed file throws here,
                // outside any catch in this method.
                tmpXmlDoc.Load(_configFileFullName);
                _settings.RestoreSettingsFromXml(tmpXmlDoc.OuterXml);
            }
            else
            {
                _settings.Initialize();
                tmpXmlDoc.LoadXml(_settings.GetXmlSettings());
                tmpXmlDoc.Save(_configFileFullName);
            }

            // The process flow is taken from the consumer at write time, so tasks come from the
            // flow that is current now.
            ISASProjectProcessFlow processFlow = GalleryTaskModel.Consumer.GetThisProcessFlow();

            // for storing GARRETRA code for a gallery task
            string macroCodeReturn = "";
            string macroCodeGBARLINE = "";
            List<string> dataSources = new List<string>();
            List<string> dataPaths = new List<string>();
            int numberOfTasks = 0;

            // Tasks are matched to state entries by their hash code turned into a string key.
            // Tasks with no entry or with an unchecked entry are left out, and list order follows
            // GetTasks.
            List<ISASProjectTask> lstTasksToRun = new List<ISASProjectTask>();
            foreach (ISASProjectTask task in processFlow.GetTasks())
            {
                GalleryReportTask grt = GalleryTaskModel.GalleryTaskState.GetGalleryReportTask(task.GetHashCode().ToString());
                if(grt != null)
                    if (grt.ReportTaskChecked)
                        lstTasksToRun.Add(task);
            }
            // The helper fills the task code, the GBARLINE-specific code, the data sources, the
            // data paths and the task count through the ref parameters. The per-task loop below
            // indexes dataSources, and dataPaths too when paths are included, up to numberOfTasks
            // - 1, so those lists must hold at least that many entries.
            itrmutil.GenerateITRMSASCode(lstTasksToRun, true, ref macroCodeGBARLINE, ref macroCodeReturn, ref dataSources, ref dataPaths, ref numberOfTasks);

            // make sure we have the proper options in and fill on path, report definition attributes, and so on in
            // the report definitions's XML tags.

            //obtains our GARRETRA project object
            ISASProject proj = GalleryTaskModel.Consumer.GetProject();

            StringBuilder theMasterCode = new StringBuilder();
            // A graphFormat macro variable supplied at run time overrides the device chosen in the
            // wizard; only the %else line embeds the stored device.
            theMasterCode.Append("%if (%quote(&graphFormat) ne ) %then\r\n");
            theMasterCode.Append("  %let LargeDev=%upcase(&graphFormat);\r\n");
            theMasterCode.Append(string.Format("%else %let LargeDev=%upcase({0});\r\n", GalleryTaskModel.GalleryTaskState.GalleryReportGraphDevice));
            // The author choice matches the one made for the ReportAuthor extension below, so the
            // macro variable and the stored attribute agree.
            if (_settings.UseSuppliedAuthor)
            {
                theMasterCode.Append(string.Format("%let ReportAuthor=%nrstr({0});\r\n", QuoteForGARRETRACode(_settings.SuppliedAuthor)));
            }
            else
            {
                theMasterCode.Append(string.Format("%let ReportAuthor=%nrstr({0});\r\n", QuoteForGARRETRACode(GalleryTaskModel.GalleryTaskState.GalleryTaskEGUserName)));
            }
            theMasterCode.Append(string.Format("%let ScheduleFrequency=%nrstr({0});\r\n", QuoteForGARRETRACode(GalleryTaskModel.GalleryTaskState.GalleryReportJobSchedule)));
            theMasterCode.Append(string.Format("%let DomainCategory=%nrstr({0});\r\n", QuoteForGARRETRACode(GalleryTaskModel.GalleryTaskState.GalleryReportDomainCategory)));
            theMasterCode.Append(string.Format("%let DomainSubcategory=%nrstr({0});\r\n", QuoteForGARRETRACode(GalleryTaskModel.GalleryTaskState.GalleryReportDomainSubcategory)));

            StringBuilder tmpKeywordString = new StringBuilder();
            // Keywords are joined with commas and no trailing comma: sales and west give
            // sales,west, and an empty list gives an empty %nrstr().
            for (int i = 0; i < GalleryTaskModel.GalleryTaskState.GalleryReportKeywordsList.Count; i++)
            {
                tmpKeywordString.Append(GalleryTaskModel.GalleryTaskState.GalleryReportKeywordsList[i]);
                if (i < GalleryTaskModel.GalleryTaskState.GalleryReportKeywordsList.Count - 1)
                {
                    tmpKeywordString.Append(",");  // dlm between keywords
                }
            }
            theMasterCode.Append(string.Format("%let Keywords=%nrstr({0});\r\n", QuoteForGARRETRACode(tmpKeywordString.ToString())));

            // Names lose ; ' " and %, and spaces become underscores, so Q1 'Sales' 50% becomes
            // Q1_Sales_50. These %let values use the live project and flow names, while the
            // extensions below take them from the task state.
            theMasterCode.Append(string.Format("%let Project=%str({0});\r\n", CleanSpaces(CleanForGARRETRACode(proj.Name))));
            theMasterCode.Append(string.Format("%let ProcessFlow=%str({0});\r\n", CleanSpaces(CleanForGARRETRACode(processFlow.Name))));
            theMasterCode.Append(string.Format("%let GalleryTask=%str({0});\r\n", CleanSpaces(CleanForGARRETRACode(GalleryTaskModel.GalleryTaskState.GalleryReportDefinitionName))));
            // ExpireAfter is written without %str, as the aging period's ToString text.
            theMasterCode.Append(string.Format("%let ExpireAfter={0};\r\n", GalleryTaskModel.GalleryTaskState.GalleryReportAgingPeriod.ToString()));
            theMasterCode.Append(string.Format("%let Description=%nrstr({0});\r\n", QuoteForGARRETRACode(GalleryTaskModel.GalleryTaskState.GalleryTaskDescription)));

            StringBuilder theDataPath = new StringBuilder();
            StringBuilder theDataSource = new StringBuilder();

            // With GalleryIncludeDataPath off, the combined DataPath stays empty and each task's
            // path falls back to &jobPath below.
            if (GalleryTaskModel.GalleryTaskState.GalleryIncludeDataPath)
            {
                // deal with multiple data paths and sources here....
                // create a list of paths
                for (int i = 0; i < dataPaths.Count; i++)
                {
                    // Entries are joined with a line break followed by a bar, so paths c:/a and
                    // c:/b become c:/a, a line break, then |c:/b.
                    theDataPath.Append(dataPaths[i]);
                    if (i < dataPaths.Count - 1)
                    {
                        // dlm -- we might with this to be something else, but not like |
                        // c:/data1/joe.garretra7bdat|c:/data2/sah.garretra7bdat
                        theDataPath.Append("\n|");
                    }
                }
            }
            else
            {
                theDataPath.Append("");
            }

            // create a list of map names
            for (int i = 0; i < dataSources.Count; i++)
            {
                // Data sources are joined the same way whether or not paths are included.
                theDataSource.Append(dataSources[i]);
                if (i < dataSources.Count - 1)
                {
                    // dlm -- we might with this to be something else, but not like |
                    // c:/data1/joe.garretra7bdat|c:/data2/sah.garretra7bdat
                    theDataSource.Append("\n|");
                }

            }

            //Deal with data/map information required by ItrmRunReportDefinition
            // we weren't assuming path when it was the map server approved format
            if (numberOfTasks > 0)
            {
                // These combined strings are the same values written to the DataPath and
                // DataSource extensions.
                theMasterCode.Append(string.Format("%let DataPath=%str({0});\r\n", theDataPath.ToString()));
                theMasterCode.Append(string.Format("%let DataSource=%str({0});\r\n", theDataSource.ToString()));

                // process paths/datasources
                for (int iCounter = 0; iCounter < numberOfTasks; iCounter++)
                {
                    // Per-task variables are numbered from 1: the third task gets DataPath_3 and
                    // DataSource_3, the names that ReformatInfoMapDataStep's mappath line refers
                    // to.
                    int tmpStrNum = iCounter + 1;
                    string tmpStr = tmpStrNum.ToString();
                    if (GalleryTaskModel.GalleryTaskState.GalleryIncludeDataPath)
                    {
                        // An overridePath supplied at run time replaces every task's path;
                        // otherwise the stored path for that task is used.
                        theMasterCode.Append("%if (%quote(&overridePath) ne ) %then\r\n");
                        theMasterCode.Append(string.Format("  %let DataPath_{0}=&overridePath;\r\n", tmpStr));
                        theMasterCode.Append(string.Format("%else %let DataPath_{0}=%str({1});\r\n", tmpStr, dataPaths[iCounter]));
                        theMasterCode.Append(string.Format("%let DataSource_{0}=%str({1});\r\n", tmpStr, dataSources[iCounter]));
                    }
                    else
                    {
                        //support empty DataPath
                        theMasterCode.Append("%if (%quote(&overridePath) ne ) %then\r\n");
                        theMasterCode.Append(string.Format("  %let DataPath_{0}=&overridePath;\r\n", tmpStr));
                        // Without stored paths, the run-time &jobPath becomes the default path for
                        // every task.
                        theMasterCode.Append("%else %let DataPath_");
                        theMasterCode.Append(tmpStr);
                        theMasterCode.Append("=&jobPath;\r\n");
                        theMasterCode.Append(string.Format("%let DataSource_{0}=%str({1});\r\n", tmpStr, dataSources[iCounter]));
                    }
                }

                /* We still need code to determine whether any tasks emit gbarline or gtile syntax so we can setup the macro for end macro call */
                if (macroCodeReturn.Contains("PROC GBARLINE"))
                {
                    theMasterCode.Append("%let GBARLINE=TRUE;\r\n");
                }
                else
                {
                    theMasterCode.Append("%let GBARLINE=FALSE;\r\n");
                }
                // test for proc gtile and create condition varible
                if (macroCodeReturn.Contains("proc gtile"))
                {
                    theMasterCode.Append("%let GTILE=TRUE;\r\n");
                }
                else
                {
                    theMasterCode.Append("%let GTILE=FALSE;\r\n");
                }

                /* we need code to capture html context from cst_charthandler */
                if (macroCodeReturn.Contains("WEBLINK_LIST"))
                {
                    // capture off the file name, which will be our result....
                    theMasterCode.Append(string.Format("{0}\r\n", ITRMCaptureGARRETRACode(macroCodeReturn)));
                }

                // %RMPkgIni starts the package, and an error after it jumps to the %RptDefErr
                // label emitted at the end of the program.
                theMasterCode.Append("%RMPkgIni(LargeDev=&LargeDev, ExpireAfter=&ExpireAfter);\r\n");
                theMasterCode.Append("%if ITRMErr=1 %then %do;\r\n");
                theMasterCode.Append("  %rmLogErr(ITMS,%rmmsg(sashelp.itms_msg,RptDef_Init_Err,noquote));\r\n");
                theMasterCode.Append("  %goto RptDefErr;\r\n");
                theMasterCode.Append("%end;\r\n");

                //add in bits that can't be in execution macros
                theMasterCode.Append(macroCodeGBARLINE);
                theMasterCode.Append("\r\n");

            }
            else
            {
                // With no tasks, DataPath and DataSource are set empty and no numbered variables
                // are emitted; the flags and package start match the branch above.
                theMasterCode.Append("%let DataPath=%str();\r\n");
                theMasterCode.Append("%let DataSource=%str();\r\n");

                /* We still need code to determine whether any tasks emit gbarline or gtile syntax */
                if (macroCodeReturn.Contains("PROC GBARLINE"))
                {
                    theMasterCode.Append("%let GBARLINE=TRUE;\r\n");
                }
                else
                {
                    theMasterCode.Append("%let GBARLINE=FALSE;\r\n");
                }

                // test for proc gtile and create condition varible
                if (macroCodeReturn.Contains("proc gtile"))
                {
                    theMasterCode.Append("%let GTILE=TRUE;\r\n");
                }
                else
                {
                    theMasterCode.Append("%let GTILE=FALSE;\r\n");
                }
                /* we need code to capture html context from cst_charthandler */
                if (macroCodeReturn.Contains("WEBLINK_LIST"))
                {
                    // capture off the file name, which will be our result....
                    theMasterCode.Append(string.Format("{0}\r\n", ITRMCaptureGARRETRACode(macroCodeReturn)));
                }

                theMasterCode.Append("%RMPkgIni(LargeDev=&LargeDev, ExpireAfter=&ExpireAfter);\r\n");
                theMasterCode.Append("%if ITRMErr=1 %then %do;\r\n");
                theMasterCode.Append("  %rmLogErr(ITMS,%rmmsg(sashelp.itms_msg,RptDef_Init_Err,noquote));\r\n");
                theMasterCode.Append("  %goto RptDefErr;\r\n");
                theMasterCode.Append("%end;\r\n");
            }

            //add rest of code to end gallery task macro
            theMasterCode.Append(macroCodeReturn);
            theMasterCode.Append("%RMPkgEnd(&LargeDev, &Project, &ProcessFlow, &GalleryTask);\r\n\r\n");
            theMasterCode.Append("%if ITRMErr=1 %then %do;\r\n");
            theMasterCode.Append("  %rmLogErr(ITMS,%rmmsg(sashelp.itms_msg,RptDef_End_Err,noquote));\r\n");
            theMasterCode.Append("  %goto RptDefErr;\r\n");
            theMasterCode.Append("%end;\r\n");
            theMasterCode.Append("%else %goto Exit;\r\n\r\n");


            /* add macro error handling when called from enviornment where it will show up (needs paired name with master program) */
            theMasterCode.Append("%RptDefErr:\r\n");
            // The error block sets ITRMErr and closes the package and the HTML and CHTML
            // destinations, so a failed run leaves none of them open.
            theMasterCode.Append("%let ITRMErr=1;\r\n");
            theMasterCode.Append("ods package (&PkgID) close clear;\r\n");
            theMasterCode.Append("ods html close;\r\n");
            theMasterCode.Append("ods chtml close;\r\n");

            theMasterCode.Append("%Exit:;\r\n");

            SASOMI.IOMI ReportDefinitionConnection = (SASOMI.IOMI)itrmutil.GetOMIConnection();

            // A single space for category or subcategory is stored as empty before the extension
            // values are built; the %let lines above already used the original value.
            if (GalleryTaskModel.GalleryTaskState.GalleryReportDomainCategory == " ")
            {
                GalleryTaskModel.GalleryTaskState.GalleryReportDomainCategory = "";
            }
            if (GalleryTaskModel.GalleryTaskState.GalleryReportDomainSubcategory == " ")
            {
                GalleryTaskModel.GalleryTaskState.GalleryReportDomainSubcategory = "";
            }

            // The check runs again here, and in batch it is the only check; it refreshes the
            // Document id used by the update. A failed lookup returns false and sends control to
            // the add branch.
            if (CheckForDuplicateReportDefinitionName())
            {
                // this means our definition already exists, need to perform the update
                try
                {
                    string ReportDefinitionMetadataUpdateStr = "";
                    string ReportDefinitionMetadataUpdateReturn = "";

                    StringBuilder updateReportDefinition = new StringBuilder();
                    // The Document element carries only its own attributes. Its TextStore and
                    // extensions are sent as separate elements addressed by their own ids.
                    updateReportDefinition.Append("<Document ");
                    updateReportDefinition.Append(string.Format("ID=\"{0}\" ", GalleryTaskModel.GalleryTaskState.GalleryTaskReportMetadataID));
                    updateReportDefinition.Append("PublicType=\"ITReportDefinition\" ");
                    updateReportDefinition.Append("TextRole=\"ITReportDefinition\" ");
                    updateReportDefinition.Append("TextType=\"GARRETRA\" ");
                    updateReportDefinition.Append(string.Format("Desc=\"{0}\" ", XmlEscape(GalleryTaskModel.GalleryTaskState.GalleryTaskDescription)));
                    updateReportDefinition.Append(string.Format("Name=\"{0}\" ", XmlEscape(GalleryTaskModel.GalleryTaskState.GalleryReportDefinitionName)));
                    updateReportDefinition.Append("UsageVersion=\"1000000\"");
                    updateReportDefinition.Append("/>");

                    // figure out text store id we want to update, retrieve, change, then rewrite...
                    string getDocumentXML = string.Format("<Document Id=\"{0}\"/>", GalleryTaskModel.GalleryTaskState.GalleryTaskReportMetadataID);
                    string getDocumentReturn = "";
                    // The existing Document is read to learn its TextStore id and its extension
                    // ids, since the update addresses those child objects by Id.
                    ReportDefinitionConnection.GetMetadata(getDocumentXML, out getDocumentReturn, "GARRETRA", 0x01,"");
                    XmlDocument getDocumentReturnXMLDoc = new XmlDocument();
                    getDocumentReturnXMLDoc.LoadXml(getDocumentReturn);
                    XmlNode updateDocumentTextNode = getDocumentReturnXMLDoc.SelectSingleNode("/Document/Notes/TextStore");

                    StringBuilder textStoreFragmentStr = new StringBuilder();
                    textStoreFragmentStr.Append("<TextStore TextRole=\"SourceCode\" TextType=\"GARRETRA\" ");
                    textStoreFragmentStr.Append(string.Format("Id=\"{0}\" ", updateDocumentTextNode.Attributes["Id"].InnerText));
                    textStoreFragmentStr.Append(string.Format("Name=\"{0}\" ", XmlEscape(GalleryTaskModel.GalleryTaskState.GalleryReportDefinitionName)));
                    textStoreFragmentStr.Append(string.Format("Desc=\"{0}\" ", XmlEscape(GalleryTaskModel.GalleryTaskState.GalleryTaskDescription)));
                    // The new text replaces the StoredText of the same TextStore id. The program
                    // is XML-escaped before ITRMCleanGARRETRACode, so the cleaner sees entities such as
                    // &apos; and &quot;, which is why its line filter also tests the escaped form.
                    textStoreFragmentStr.Append(string.Format("StoredText=\"{0}\"/>", ITRMCleanGARRETRACode(XmlEscape(theMasterCode.ToString()))));

                    XmlDocument textStoreFragmentXMLDoc = new XmlDocument();
                    // Parsing the fragment checks that it is well-formed; a parse error throws
                    // into the catch below before anything is sent.
                    textStoreFragmentXMLDoc.LoadXml(textStoreFragmentStr.ToString());

                    // have to add in processing of extensions 
                    XmlNodeList extNodes =
                        getDocumentReturnXMLDoc.SelectNodes("/Document/Extensions/Extension");

                    StringBuilder theExtensions = new StringBuilder();
                    int extInt;
                    // Only extensions already on the Document are rewritten, each by its Id. Names
                    // not in the switch are left as they are, and an update never creates a named
                    // extension the Document lacks.
                    for (extInt = 0; extInt < extNodes.Count; extInt++)
                    {
                        switch (extNodes[extInt].Attributes["Name"].InnerText)
                        {
                            case "ReportAuthor":
                                if (_settings.UseSuppliedAuthor)
                                {
                                    theExtensions.Append(string.Format("<Extension Id=\"{0}\" Value=\"{1}\" />", 
                                                                       extNodes[extInt].Attributes["Id"].InnerText, 
                                                                       XmlEscape(_settings.SuppliedAuthor)));
                                }
                                else
                                {
                                    theExtensions.Append(string.Format("<Extension Id=\"{0}\" Value=\"{1}\" />", 
                                                                       extNodes[extInt].Attributes["Id"].InnerText, 
                                                                       XmlEscape(GalleryTaskModel.GalleryTaskState.GalleryTaskEGUserName)));
                                }
                                break;
                            case "DataPath":
                                theExtensions.Append(string.Format("<Extension Id=\"{0}\" Value=\"{1}\" />", 
                                                                   extNodes[extInt].Attributes["Id"].InnerText, 
                                                                   XmlEscape(theDataPath.ToString())));
                                break;
                            case "DataSource":
                                theExtensions.Append(string.Format("<Extension Id=\"{0}\" Value=\"{1}\" />", 
                                                                   extNodes[extInt].Attributes["Id"].InnerText, 
                                                                   XmlEscape(theDataSource.ToString())));
                                break;
                            case "ScheduleFrequency":
                                theExtensions.Append(string.Format("<Extension Id=\"{0}\" Value=\"{1}\" />", 
                                                                   extNodes[extInt].Attributes["Id"].InnerText, 
                                                                   XmlEscape(GalleryTaskModel.GalleryTaskState.GalleryReportJobSchedule)));
                                break;
                            case "DomainCategory":
                                theExtensions.Append(string.Format("<Extension Id=\"{0}\" Value=\"{1}\" />", 
                                                                   extNodes[extInt].Attributes["Id"].InnerText, 
                                                                   XmlEscape(GalleryTaskModel.GalleryTaskState.GalleryReportDomainCategory)));
                                break;
                            case "DomainSubcategory":
                                theExtensions.Append(string.Format("<Extension Id=\"{0}\" Value=\"{1}\" />", 
                                                                   extNodes[extInt].Attributes["Id"].InnerText, 
                                                                   XmlEscape(GalleryTaskModel.GalleryTaskState.GalleryReportDomainSubcategory)));
                                break;
                            case "Keywords":
                                theExtensions.Append(string.Format("<Extension Id=\"{0}\" Value=\"{1}\" />", extNodes[extInt].Attributes["Id"].InnerText, XmlEscape(tmpKeywordString.ToString())));
                                break;
                            // Project, ProcessFlow and GalleryTask values get the same character
                            // removal and underscore replacement as the %let lines, then XML
                            // escaping.
                            case "Project":
                                theExtensions.Append(string.Format("<Extension Id=\"{0}\" Value=\"{1}\" />", 
                                                                   extNodes[extInt].Attributes["Id"].InnerText, 
                                                                   XmlEscape(CleanSpaces(CleanForGARRETRACode(GalleryTaskModel.GalleryTaskState.GalleryTaskProjectName)))));
                                break;
                            case "ProcessFlow":
                                theExtensions.Append(string.Format("<Extension Id=\"{0}\" Value=\"{1}\" />", 
                                                                   extNodes[extInt].Attributes["Id"].InnerText, 
                                                                   XmlEscape(CleanSpaces(CleanForGARRETRACode(GalleryTaskModel.GalleryTaskState.GalleryTaskProcessFlowName)))));
                                break;
                            case "GalleryTask":
                                theExtensions.Append(string.Format("<Extension Id=\"{0}\" Value=\"{1}\" />", 
                                                                   extNodes[extInt].Attributes["Id"].InnerText, 
                                                                   XmlEscape(CleanSpaces(CleanForGARRETRACode(GalleryTaskModel.GalleryTaskState.GalleryReportDefinitionName)))));
                                break;
                            case "ExpireAfter":
                                theExtensions.Append(string.Format("<Extension Id=\"{0}\" Value=\"{1}\" />", 
                                                                   extNodes[extInt].Attributes["Id"].InnerText, 
                                                                   GalleryTaskModel.GalleryTaskState.GalleryReportAgingPeriod.ToString()));
                                break;
                        }
                    }

                    // The update payload is the Document element, the TextStore element and the
                    // extension elements joined into one string.
                    ReportDefinitionMetadataUpdateStr = string.Format("{0}{1} {2}",
                                                                      updateReportDefinition.ToString(), 
                                                                      textStoreFragmentXMLDoc.OuterXml, 
                                                                      theExtensions.ToString());

                    // write out data...
                    ReportDefinitionConnection.UpdateMetadata(ReportDefinitionMetadataUpdateStr, out ReportDefinitionMetadataUpdateReturn, "GARRETRA", 0x10000000,"");

                    // In batch mode the outcome goes to the fields that
                    // RunBatchWriteReportDefinitionToMetadata copies out, instead of a dialog.
                    if (!_runningInBatch)
                    {
                        MessageBox.Show(Strings.GalleryWizard_FinishedUpdateMessage);
                    }
                    else
                    {
                        _runningInBatchSuccess = true;
                        _successMessage = Strings.GalleryWizard_FinishedUpdateMessage;
                    }
                }
                catch(Exception e)
                {
                    if (!_runningInBatch)
                    {
                        MessageBox.Show(Strings.GalleryWizard_ProblemUpdatingMetadataMessage + " " + e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        _runningInBatchSuccess = false;
                        _errorMessage = Strings.GalleryWizard_ProblemUpdatingMetadataMessage + " " + e.Message;
                    }
                }
            }
            else
            {
                // this case the report definition doesn't exist, and we need to do a full write, and the object we write
                // needs to be it's own isolated 'Report Defintion'
                try
                {
                    string ReportDefinitionMetadataAddReturn = "";


                    // A new Document carries its TextStore inside Notes, a Trees reference that
                    // places it in the folder resolved by the path check, and every extension by
                    // name.
                    StringBuilder addReportDefinition = new StringBuilder();
                    addReportDefinition.Append("<Document ");
                    addReportDefinition.Append(string.Format("Name=\"{0}\" ", XmlEscape(GalleryTaskModel.GalleryTaskState.GalleryReportDefinitionName)));
                    addReportDefinition.Append(string.Format("Desc=\"{0}\" ", XmlEscape(GalleryTaskModel.GalleryTaskState.GalleryTaskDescription)));
                    addReportDefinition.Append("PublicType=\"ITReportDefinition\" ");
                    addReportDefinition.Append("TextRole=\"ITReportDefinition\" ");
                    addReportDefinition.Append("TextType=\"GARRETRA\" ");
                    addReportDefinition.Append("UsageVersion=\"1000000\" ");
                    addReportDefinition.Append("> ");
                    addReportDefinition.Append("<Notes>");
                    addReportDefinition.Append("<TextStore TextRole=\"SourceCode\" TextType=\"GARRETRA\" ");
                    addReportDefinition.Append(string.Format("Name=\"{0}\" ", XmlEscape(GalleryTaskModel.GalleryTaskState.GalleryReportDefinitionName)));
                    addReportDefinition.Append(string.Format("Desc=\"{0}\" ", XmlEscape(GalleryTaskModel.GalleryTaskState.GalleryTaskDescription)));
                    addReportDefinition.Append(string.Format("StoredText=\"{0}\"/>", ITRMCleanGARRETRACode(XmlEscape(theMasterCode.ToString()))));
                    addReportDefinition.Append("</Notes>");
                    // GalleryTaskReportFolderID is set only by a successful
                    // IsValidGalleryMetadataPath.
                    addReportDefinition.Append(string.Format("<Trees><Tree ObjRef=\"{0}\" /></Trees>", GalleryTaskModel.GalleryTaskState.GalleryTaskReportFolderID));
                    addReportDefinition.Append("<Extensions>");

                    if (_settings.UseSuppliedAuthor)
                    {
                        addReportDefinition.Append(string.Format("<Extension Name=\"ReportAuthor\" Value=\"{0}\" />", XmlEscape(_settings.SuppliedAuthor)));
                    }
                    else
                    {
                        addReportDefinition.Append(string.Format("<Extension Name=\"ReportAuthor\" Value=\"{0}\" />", XmlEscape(GalleryTaskModel.GalleryTaskState.GalleryTaskEGUserName)));
                    }

                    addReportDefinition.Append(string.Format("<Extension Name=\"DomainCategory\" Value=\"{0}\" />", XmlEscape(GalleryTaskModel.GalleryTaskState.GalleryReportDomainCategory)));
                    addReportDefinition.Append(string.Format("<Extension Name=\"DomainSubcategory\" Value=\"{0}\" />", XmlEscape(GalleryTaskModel.GalleryTaskState.GalleryReportDomainSubcategory)));
                    addReportDefinition.Append(string.Format("<Extension Name=\"ScheduleFrequency\" Value=\"{0}\" />", XmlEscape(GalleryTaskModel.GalleryTaskState.GalleryReportJobSchedule)));
                    addReportDefinition.Append(string.Format("<Extension Name=\"Keywords\" Value=\"{0}\" />", XmlEscape(tmpKeywordString.ToString())));
                    addReportDefinition.Append(string.Format("<Extension Name=\"Project\" Value=\"{0}\" />", XmlEscape(CleanSpaces(CleanForGARRETRACode(GalleryTaskModel.GalleryTaskState.GalleryTaskProjectName)))));
                    addReportDefinition.Append(string.Format("<Extension Name=\"ProcessFlow\" Value=\"{0}\" />", XmlEscape(CleanSpaces(CleanForGARRETRACode(GalleryTaskModel.GalleryTaskState.GalleryTaskProcessFlowName)))));
                    addReportDefinition.Append(string.Format("<Extension Name=\"GalleryTask\" Value=\"{0}\" />", XmlEscape(CleanSpaces(CleanForGARRETRACode(GalleryTaskModel.GalleryTaskState.GalleryReportDefinitionName)))));
                    addReportDefinition.Append(string.Format("<Extension Name=\"DataPath\" Value=\"{0}\" />", XmlEscape(theDataPath.ToString())));
                    addReportDefinition.Append(string.Format("<Extension Name=\"DataSource\" Value=\"{0}\" />", XmlEscape(theDataSource.ToString())));
                    addReportDefinition.Append(string.Format("<Extension Name=\"ExpireAfter\" Value=\"{0}\" />", GalleryTaskModel.GalleryTaskState.GalleryReportAgingPeriod.ToString()));

                    addReportDefinition.Append("</Extensions>");
                    addReportDefinition.Append("</Document>");

                    XmlDocument addReportDefinitionXMLDoc = new XmlDocument();
                    // Parsing the assembled document checks that it is well-formed before
                    // AddMetadata; a failure throws into the catch below.
                    addReportDefinitionXMLDoc.LoadXml(addReportDefinition.ToString());

                    // The Document is added to the repository whose id the path check stored.
                    ReportDefinitionConnection.AddMetadata(addReportDefinitionXMLDoc.OuterXml, 
                                                           GalleryTaskModel.GalleryTaskState.GalleryTaskReportRepositoryID,
                                                           out ReportDefinitionMetadataAddReturn, 
                                                           "GARRETRA", 
                                                           0x10000000, 
                                                           null);
                    XmlDocument ReportDefinitionMetadataAddReturnXMLDoc = new XmlDocument();
                    ReportDefinitionMetadataAddReturnXMLDoc.LoadXml(ReportDefinitionMetadataAddReturn);
                    // The returned Id and the exists flag are kept in the task state, so a later
                    // write of the same definition takes the update branch.
                    GalleryTaskModel.GalleryTaskState.GalleryTaskReportMetadataID = ReportDefinitionMetadataAddReturnXMLDoc.SelectSingleNode("/Document").Attributes["Id"].InnerText;
                    GalleryTaskModel.GalleryTaskState.GalleryTaskReportExists = true;

                    if (!_runningInBatch)
                    {
                        MessageBox.Show(Strings.GalleryWizard_FinishedAddMessage);
                    }
                    else
                    {
                        _runningInBatchSuccess = true;
                        _successMessage = Strings.GalleryWizard_FinishedAddMessage;
                    }
                }
                catch (Exception e)
                {
                    if (!_runningInBatch)
                    {
                        MessageBox.Show(Strings.GalleryWizard_ProblemAddingMetadataMessage + " " + e.Message);
                    }
                    else
                    {
                        _runningInBatchSuccess = false;
                        // Unlike the update branch, the batch error here is the bare exception
                        // message without the prefix.
                        _errorMessage = e.Message;
                    }
                }
            }

            try
            {

                string ReportDefinitionMetadataObjectReturn = "";
                // This read-back fetches the Document, then its TextStore, and logs the stored
                // text and the raw TextStore XML at debug level. Any failure here, such as when no
                // Document id is stored, is only logged.
                string queryTextRef = string.Format("<Document Id=\"{0}\" />", GalleryTaskModel.GalleryTaskState.GalleryTaskReportMetadataID);

                ReportDefinitionConnection.GetMetadata(queryTextRef, out ReportDefinitionMetadataObjectReturn, "GARRETRA", 0x01, "");
                XmlDocument ReportDefinitionMetadataObjectReturnXMLDoc = new XmlDocument();
                ReportDefinitionMetadataObjectReturnXMLDoc.LoadXml(ReportDefinitionMetadataObjectReturn);
                XmlNode textRefQueryResultsNode = ReportDefinitionMetadataObjectReturnXMLDoc.SelectSingleNode("/Document/Notes/TextStore");

                queryTextRef = string.Format("<TextStore Id=\"{0}\" />",
                                             textRefQueryResultsNode.Attributes["Id"].InnerText);

                ReportDefinitionMetadataObjectReturn = "";
                ReportDefinitionConnection.GetMetadata(queryTextRef, out ReportDefinitionMetadataObjectReturn, "GARRETRA", 0x01, "");
                XmlDocument textStoreMetadataObjectReturnXMLDoc = new XmlDocument();
                textStoreMetadataObjectReturnXMLDoc.LoadXml(ReportDefinitionMetadataObjectReturn);
                // The first child node of the reply is read as the TextStore element, and the
                // attribute's Value returns the stored text with entities decoded.
                string codeTextReturn = textStoreMetadataObjectReturnXMLDoc.ChildNodes[0].Attributes["StoredText"].Value;

                StringBuilder dbgOutput = new StringBuilder();
                dbgOutput.Append("\r\n+================================================================================+\r\n");
                dbgOutput.Append("| STORED TEXT EXTRACTED FROM THE XML DOCUMENT INTO A STRING, THEN WRITTEN OUT    |\r\n");
                dbgOutput.Append("+================================================================================+\r\n");
                dbgOutput.Append(codeTextReturn);

                dbgOutput.Append("\r\n+================================================================================+\r\n");
                dbgOutput.Append("| THE XML EXTRACTED FROM THE TEXTSTORE INTO A STRING, THEN WRITTEN OUT           |\r\n");
                dbgOutput.Append("+================================================================================+\r\n");
                dbgOutput.Append(ReportDefinitionMetadataObjectReturn);

                _logger.Debug(dbgOutput.ToString());
            }
            catch (Exception e)
            {
                _logger.Debug(string.Format("There was a problem verifying the metadata definition: {0}", e.Message));
            } 

        }

        /// <summary>
        /// Returns everything before the last slash, so /a/b/map1 gives /a/b. A string with no
        /// slash makes LastIndexOf return -1 and Substring throw.
        /// </summary>
        internal static string RemoveMapName(string dataPathIncludingMapName)
        {
            return dataPathIncludingMapName.Substring(0, dataPathIncludingMapName.LastIndexOf("/"));

        }

        /// <summary>
        /// Returns the part after the last slash. For /a/b/map1, sourceSize is 9, the prefix /a/b
        /// has length 4, myStringLength is 5, and Substring(5, 4) gives map1.
        /// </summary>
        internal static string RemoveMapPath(string dataPathIncludingMapName)
        {
            string mapFileNameOnly = "";
            string dataWithoutMapName = "";

            int sourceSize = dataPathIncludingMapName.Length;
            dataWithoutMapName = dataPathIncludingMapName.Substring(0, dataPathIncludingMapName.LastIndexOf("/"));
            int mapNameSize = dataWithoutMapName.Length;
            int myStringLength = (sourceSize - mapNameSize);
            mapFileNameOnly = dataPathIncludingMapName.Substring(dataPathIncludingMapName.LastIndexOf("/") + 1, myStringLength - 1);
            return mapFileNameOnly;
        }

        /// <summary>
        /// Copies data step code line by line. It replaces the multi-line libname _egimle sasioime
        /// statement with one built from run-time macro variables and the task's numbered DataPath
        /// variable, and inserts a syserr check before each libname _egimle clear. Other lines pass
        /// through with CRLF endings.
        /// </summary>
        internal static string ReformatInfoMapDataStep(string originalDataStepCode, int infoMapNumber, bool useAggregatedDataItems)
        {
            StringBuilder theReturn = new StringBuilder();

            // memory stream and reader (io namespace) to get at the reformated string in a stream type, otherwise sloppy index shennanigans....
            MemoryStream strm = new MemoryStream();
            // The text goes through a UTF-8 MemoryStream so that StreamReader can hand out lines.
            // ReadLine accepts CR, LF or CRLF endings, and every line is rewritten with CRLF.
            Encoding encoding = new UTF8Encoding();
            byte[] original = encoding.GetBytes(originalDataStepCode);
            strm.Write(original, 0, original.Length);
            strm.Position = 0;
            StreamReader srd = new StreamReader(strm);

            string thisLine = "";
            // walk the string, changing as we go
            while (srd.Peek() != -1)
            {
                thisLine = srd.ReadLine();
                // Unless the libname line holds its semicolon, lines after it are skipped up to and
                // including the first one that contains a semicolon, so the statement's original
                // options are dropped.
                if (thisLine.Contains("libname _egimle sasioime"))
                {
                    bool foundBlockEnd = thisLine.Contains(";");

                    // just walk until we add up all the options on this statement....
                    while (!foundBlockEnd && srd.Peek() != -1)
                    {
                        thisLine = srd.ReadLine();
                        if (thisLine.Contains(";"))
                        {
                            foundBlockEnd = true;
                        }
                    }
                    theReturn.Append("libname _egimle sasioime\r\n");
                    theReturn.Append("metaserver=\"&metaserver\"\r\n");
                    theReturn.Append("metaport=&metaport\r\n");
                    theReturn.Append("metauser=\"&metauser\"\r\n");
                    theReturn.Append("metapass=\"&metapass\"\r\n");
                    theReturn.Append("metarepository=&metarepository\r\n");
                    // An infoMapNumber of 2 produces mappath="&DataPath_2", matching the
                    // DataPath_2 %let that the master program emits for the second task.
                    theReturn.Append(string.Format("mappath=\"&DataPath_{0}\"\r\n", infoMapNumber.ToString()));
                    if (useAggregatedDataItems)
                    {
                        theReturn.Append("aggregate=yes\r\n");
                    }
                    else
                    {
                        theReturn.Append("aggregate=no\r\n");
                    }
                    theReturn.Append("preserve_map_names=yes;\r\n");
                }
                else if (thisLine.Contains("libname _egimle clear;"))
                {
                    // When &syserr exceeds 1, the inserted block resets obs and syntax checking,
                    // logs the error and jumps to %RptDefErr, the label at the end of the master
                    // program.
                    theReturn.Append("%if &syserr gt 1 %then\r\n");
                    theReturn.Append("%do;\r\n");
                    theReturn.Append("  options obs=max nosyntaxcheck;\r\n");
                    theReturn.Append("  %rmLogErr(ITMS,%rmmsg(sashelp.itms_msg,\r\n");
                    theReturn.Append("            RptDef_EGIMLE_err));\r\n");
                    theReturn.Append("  %goto RptDefErr;\r\n");
                    theReturn.Append("%end;\r\n");
                    theReturn.Append("\r\n");
                    theReturn.Append("libname _egimle clear;\r\n");

                }
                else
                {
                    theReturn.Append(thisLine);
                    theReturn.Append("\r\n");
                }
            }
            return theReturn.ToString();
        }

        /// <summary>
        /// Collects every ODS HTML statement in the text and returns them concatenated, or an empty
        /// string when none is found. The lines of one statement are joined without separators and
        /// the statement ends with CRLF: ODS HTML FILE=x followed by a line holding STYLE=y; gives
        /// ODS HTML FILE=x  STYLE=y; on one line.
        /// </summary>
        private string ITRMCaptureGARRETRACode(string text)
        {
            // memory stream and reader (io namespace) to get at the reformated string in a stream type, otherwise sloppy index shennanigans....
            MemoryStream strm = new MemoryStream();
            Encoding encoding = new UTF8Encoding();
            byte[] original = encoding.GetBytes(text);
            strm.Write(original, 0, original.Length);
            strm.Position = 0;
            StreamReader srd = new StreamReader(strm);

            string thisLine = "";
            string capturedStatement = "";

            // walk the string, changing as we go
            while (srd.Peek() != -1)
            {
                thisLine = srd.ReadLine();
                if (thisLine.Contains("ODS HTML "))
                {
                    bool foundBlockEnd = false;
                    while (!foundBlockEnd && thisLine != null)
                    {
                        if (thisLine.Contains(";"))
                        {
                            capturedStatement = capturedStatement + thisLine + "\r\n";
                            foundBlockEnd = true;
                        }
                        else
                        {
                            capturedStatement += thisLine;
                            thisLine = srd.ReadLine();
                        }
                    }
                }
            }
            return capturedStatement;
        }

        /// <summary>
        /// Strips parts of the already escaped program in five passes: block comments, the ODS HTML
        /// options before PARAMETERS=, the enterpriseguide macro wrapper, the
        /// _eg_conditional_dropds macro, and the run-guard lines. Each pass restarts its search
        /// after every removal.
        /// </summary>
        private string ITRMCleanGARRETRACode(string text)
        {
            // find all '/*' and '*/' blocks and remove them
            bool finished = false;
            while (!finished)
            {
                int openStart = text.IndexOf("/*",0);
                if (openStart != -1)
                {
                    int closeStart = text.IndexOf("*/", openStart + 2);
                    if(closeStart != -1)
                    {
                        text = text.Remove(openStart, (closeStart - openStart + 2));
                    }
                    else
                    {
                        finished = true;
                    }
                }
                else
                {
                    finished = true;
                }
            }

            // now remove if there happen to be any parameters passed into an ODS HTML statement.....
            finished = false;
            int odsSearchStart = 0;
            while (!finished)
            {
                // For ODS HTML FILE=a PARAMETERS=(x); the text from ODS HTML up to PARAMETERS= is
                // removed, leaving %let GTILEPARAMETERS=(x);. An ODS HTML whose next PARAMETERS=
                // lies past the following ODS HTML is passed over, and the pass stops at the first
                // ODS HTML that has no PARAMETERS= after it.
                int odsStart = text.IndexOf("ODS HTML ",odsSearchStart);
                if (odsStart != -1)
                {
                    int parametersStart = text.IndexOf("PARAMETERS=",odsStart);
                    int nextOdsStart = text.IndexOf("ODS HTML ",odsStart + 1);
                    if (parametersStart != -1 && nextOdsStart != -1 && nextOdsStart < parametersStart)
                    {
                        odsSearchStart = nextOdsStart;
                    }
                    else if(parametersStart != -1)
                    {
                        text = text.Remove(odsStart, (parametersStart - odsStart));
                        // Replace works on the whole text, so a statement already turned into %let
                        // GTILEPARAMETERS= becomes %let GTILE%let GTILEPARAMETERS= on the next
                        // loop. The following line collapses that back to %let GTILEPARAMETERS=.
                        text = text.Replace("PARAMETERS=","%let GTILEPARAMETERS=");
                        text = text.Replace("%let GTILE%let","%let");
                    }
                    else
                    {
                        finished = true;
                    }
                }
                else
                {
                    finished = true;
                }
            }

            // find the start of the enterpriseguide macro and remove it up to its call
            finished = false;
            while (!finished)
            {
                int tarMacroStart = text.IndexOf("%macro enterpriseguide;", 0);
                if (tarMacroStart != -1)
                {
                    // The call is searched from the start of the text. 16 is the length of
                    // %enterpriseguide, so the removal runs from the macro definition through the
                    // call name and keeps the character after it, such as its semicolon.
                    int macroMainCall = text.IndexOf("%enterpriseguide", 0);
                    if (macroMainCall != -1)
                    {
                        text = text.Remove(tarMacroStart, (macroMainCall - tarMacroStart + 16));
                    }
                    else
                    {
                        finished = true;
                    }
                }
                else
                {
                    finished = true;
                }
            }

            finished = false;
            while (!finished)
            {
                int tarMacroStart = text.IndexOf("%macro _eg_conditional_dropds /parmbuff;", 0);
                if (tarMacroStart != -1)
                {
                    int macroStartMacroEnd = text.IndexOf("%mend _eg_conditional_dropds;", 0);
                    if (macroStartMacroEnd != -1)
                    {
                        // 29 is the length of %mend _eg_conditional_dropds; so the whole
                        // definition, including its %mend statement, is removed.
                        text = text.Remove(tarMacroStart, (macroStartMacroEnd - tarMacroStart + 29));
                    }
                    else
                    {
                        finished = true;
                    }
                }
                else
                {
                    finished = true;
                }
            }

            //creates string builder and string stream -- allows us to do line by line analysis.
            StringBuilder theCleaningUpOddString = new StringBuilder();

            // memory stream and reader (io namespace) to get at the reformated string in a stream type, otherwise sloppy index shennanigans....
            MemoryStream strm = new MemoryStream();
            Encoding encoding = new UTF8Encoding();
            byte[] original = encoding.GetBytes(text);
            strm.Write(original, 0, original.Length);
            strm.Position = 0;
            StreamReader srd = new StreamReader(strm);

            string thisLine = "";

            // walk the string, changing as we go
            while (srd.Peek() != -1)
            {
                // Drops lines holding the guard string, in raw form or in the form XmlEscape
                // produces, since this method receives escaped text.
                thisLine = srd.ReadLine();
                if ((!thisLine.Contains(";*';*\";*/;quit;run;"))
                 && (!thisLine.Contains(";*&apos;;*&quot;;*/;quit;run;")))
                {
                    theCleaningUpOddString.Append(thisLine);
                    theCleaningUpOddString.Append("\r\n");
                }
            }

            return theCleaningUpOddString.ToString();
        }

        /// <summary>
        /// Removes semicolons, quotes and percent signs, characters that would change the meaning
        /// of the %str() values they are placed in. Null or empty input is returned as is.
        /// </summary>
        private string CleanForGARRETRACode(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                text = text.Replace(";", "");
                text = text.Replace("'", "");
                text = text.Replace("\"", "");
                text = text.Replace("%", "");
            }

            return text;
        }

        /// <summary>
        /// Marks percent signs, quotes and parentheses with a percent sign, so that a %nrstr()
        /// value keeps them as text and its macro triggers are not resolved: O'Brien (draft
        /// becomes O%'Brien %(draft. Null or empty input is returned as is.
        /// </summary>
        private string QuoteForGARRETRACode(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                text = text.Replace("%", "%%");
                text = text.Replace("'", "%'");
                text = text.Replace("\"", "%\"");
                text = text.Replace("(", "%(");
                text = text.Replace(")", "%)");
            }

            return text;
        }

        /// <summary>
        /// Replaces each space with an underscore, so My Flow becomes My_Flow; tabs and other
        /// whitespace are kept.
        /// </summary>
        private string CleanSpaces(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                text = text.Replace(" ", "_");
            }
            return text;
        }

        /// <summary>
        /// SecurityElement.Escape replaces &lt; &gt; " ' and &amp; with their XML entities, so
        /// values can sit inside double-quoted attributes. Null or empty input is returned
        /// unchanged.
        /// </summary>
        private string XmlEscape(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                text = System.Security.SecurityElement.Escape(text);
            }
            return text;
                
        }

        private void galleryReportDefinitionPage_StateChanged(object sender, PageStateChangedEventArgs e)
        {
            // Copies the page's model back into the wizard before re-running validation, which may
            // query the server and may clear an invalid path in the shared state.
            GalleryTaskModel = _galleryReportDefinitionPage.GalleryTaskModel;
            this.ButtonNext.Enabled = GalleryReportDefinitionPage_ValidateProperties();
        }


        // physical page about the become visible
        private void galleryReportDefinitionPage_VisibleChanged(object sender, EventArgs e)
        {
            if (_galleryReportDefinitionPage.Visible)
            {
                // Acts only when the page becomes visible: the page gets the wizard's current
                // model before BeforeDisplay, so it shows changes made on the other page.
                _galleryReportDefinitionPage.GalleryTaskModel = GalleryTaskModel;
                _galleryReportDefinitionPage.BeforeDisplay();
            }
        }

        // physical page about the become visible
        private void galleryGalleryTasksPage_VisibleChanged(object sender, EventArgs e)
        {
            if (_galleryGalleryTasksPage.Visible)
            {
                // The tasks page gets the same model instance, and its checked flags are what the
                // Finish validation reads.
                _galleryGalleryTasksPage.GalleryTaskModel = GalleryTaskModel;
            }
        }

        private void galleryGalleryTasksPage_StateChanged(object sender, PageStateChangedEventArgs e)
        {
            GalleryTaskModel = _galleryGalleryTasksPage.GalleryTaskModel;
            // Finish is re-evaluated whenever the tasks page reports a change.
            this.ButtonFinish.Enabled = GalleryGalleryTasksPage_ValidateProperties();
        }


        #region AUTO GEN CODE

        /// <summary>
        /// Stays null because InitializeComponent creates no components; Dispose checks for that.
        /// </summary>
        private IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets form size limits and a placeholder Text; the constructor overwrites Text with
        /// Strings.GalleryWizard_Title after this call.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GalleryWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(742, 523);
            this.Location = new System.Drawing.Point(0, 0);
            this.MinimumSize = new System.Drawing.Size(600, 525);
            this.Name = "GalleryWizard";
            this.Text = "GalleryWizard";
            this.ResumeLayout(false);
        }
        #endregion

    }
}
