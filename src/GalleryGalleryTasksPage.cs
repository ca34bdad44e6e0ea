/*
 * Builds a wizard page that lists the report-producing tasks of the current process flow as
 * checkable rows and collects gallery metadata: graph device, aging period, category, subcategory,
 * schedule and keywords. The constructor fills fixed shipped lists and a category-to-subcategory
 * map. LoadMetadataLists then merges them with user-defined values from an XML settings file in
 * the application data folder. When the host shows the page, BeforeDisplay rebuilds the task rows
 * from the flow and restores the right-hand controls, either from the task state or from the last
 * values in the settings file. Checking a row records the choice in the state and links that task
 * to this task in the flow; unchecking removes the link. Leaving the page writes the controls back
 * into the state and the settings file and raises the state-changed notification.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Reflection;

using GARRETRA.Shared.AddIns;
using GARRETRA.SharedUI;
using GARRETRA.Tasks.Toolkit;
using GARRETRA.Tasks.Toolkit.Controls;
using GARRETRA.Tasks.Toolkit.Helpers;
using GARRETRA.Tasks.Toolkit.Layout;
using GARRETRA.Tasks.Toolkit.Reporting;
using GARRETRA.EG.ProjectElements;


namespace GARRETRA.Tasks.ItrmGallery
{
	/// <summary>
	/// GalleryTaskModel must be assigned before BeforeDisplay does any work. Every load path checks
	/// it for null, and the task list, the links and the saved choices all go through its state.
	/// </summary>
	public class GalleryGalleryTasksPage : Page
	{
		#region Declarations

		/// <summary>
		/// Null until the host sets GalleryTaskModel. While it is null, LoadMetadataLists sets no
		/// graph format, and BeforeDisplay and LoadGroupBox do nothing.
		/// </summary>
		GalleryModel _galleryTaskModel;

		/// <summary>
		/// Taken from the host in LoadProjectTasks. uiTaskListView_ItemChecked uses it as the
		/// target end of every link it adds or removes, so rows are only meaningful after a load
		/// has set it.
		/// </summary>
		GARRETRA.Shared.AddIns.ISASProjectTask _thisGalleryTask;
		/// <summary>
		/// Replaced by a fresh instance read from disk in LoadMetadataLists, BeforeDisplay and
		/// FillDomainSubcategoryItems. Values set on the old instance and not yet written by
		/// SaveSettings are dropped at each replacement.
		/// </summary>
		GalleryUserSettings _settings;

		/// <summary>
		/// Name and full path of the per-user XML settings file. Both are recomputed whenever
		/// LoadMetadataLists or FillDomainSubcategoryItems runs, and BeforeDisplay and SaveSettings
		/// read the path.
		/// </summary>
		string _configFileName;
		string _configFileFullName;

		/// <summary>
		/// Maps each shipped category to the subcategories offered for it. Seventeen categories
		/// have their own lists and every other shipped category maps to one shared empty list.
		/// Categories the user adds are not keys, so they fall back to the full subcategory list.
		/// </summary>
		Dictionary<string, List<string>> _domainSubcategoryDictionary;

		/// <summary>
		/// Fixed choices filled once in the constructor. User-defined values from the settings file
		/// are added to the combos beside them and are never stored in these lists.
		/// </summary>
		List<string> _shippedDomainCategoryList;
		/// <summary>
		/// Full subcategory list, offered whenever the chosen category has no dictionary entry,
		/// including the blank entry and user-added categories.
		/// </summary>
		List<string> _shippedAllDomainSubcategoriesList;
		List<string> _shippedIBMSMF_DB2CICSList;
		List<string> _shippedIBMSMF_DB2DDFList;
		List<string> _shippedIBMSMF_DB2BatchList;
		List<string> _shippedIBMSMF_DB2GlobalList;
		List<string> _shippedIBMSMF_CICSList;
		List<string> _shippedIBMSMF_JOBSList;
		List<string> _shippedIBMSMF_TSOList;
		List<string> _shippedIBMSMF_OMVSList;
		List<string> _shippedIBMSMF_RMFGoalModeServiceList;
		List<string> _shippedIBMSMF_RMFDeviceList;
		List<string> _shippedIBMSMF_RMFProcessorList;
		List<string> _shippedSNMP_IFList;
		List<string> _shippedSNMP_IPList;
		List<string> _shippedSNMP_TCPList;
		List<string> _shippedSNMP_ICMPList;
		List<string> _shippedSNMP_UDPList;
		List<string> _shippedBMCPerfMgr_CPUUnixList;
		List<string> _shippedBMCPerfMgr_CPUWindowsList;
		List<string> _shippedJobScheduleList;
		List<string> _shippedKeywordsList;

		/// <summary>
		/// Owns uiImageList and is disposed in Dispose; the controls themselves are released
		/// through the control tree.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel uiBackPanel;
		private System.Windows.Forms.Panel uiTopPanel;
		private System.Windows.Forms.Panel uiRightPanel;
		private System.Windows.Forms.GroupBox uiUpperRightGroupBox;
		private System.Windows.Forms.Label uiAgingPeriodDaysLabel;
		private System.Windows.Forms.Label uiSpecifyAgingPeriodLabel;
		private System.Windows.Forms.NumericUpDown uiAgingUpDown;
		private System.Windows.Forms.Label uiGraphFormatLabel;
		private System.Windows.Forms.Label uiTaskListLabel;
		private System.Windows.Forms.Splitter uiVerticalSplitter;
		private System.Windows.Forms.Panel uiLeftPanel;
		private System.Windows.Forms.Label uiTitleLabel;
		private System.Windows.Forms.ComboBox uiGraphFormatCombo;
		private System.Windows.Forms.GroupBox uiLowerRightGroupBox;
		private System.Windows.Forms.LinkLabel uiManageListsLink;
		private System.Windows.Forms.ComboBox uiJobScheduleCombo;
		private System.Windows.Forms.ComboBox uiDomainSubcategoryCombo;
		private System.Windows.Forms.ComboBox uiDomainCategoryCombo;
		private System.Windows.Forms.Label uiJobScheduleLabel;
		private System.Windows.Forms.Label uiDomainSubcategoryLabel;
		private System.Windows.Forms.Label uiDomainCategoryLabel;
		private System.Windows.Forms.ImageList uiImageList;
		private KeywordSelector uiKeywordSelector;
		private System.Windows.Forms.GroupBox uiLeftGroupBox;
		private System.Windows.Forms.ListView uiTaskListView;
		private System.Windows.Forms.ColumnHeader taskColumnHeader;

		#endregion // Declarations

		#region Constructors

		/// <summary>
		/// Order matters here. InitializeComponent must create the combos before LoadMetadataLists
		/// fills them, and the shipped lists must be complete before that call because
		/// LoadMetadataLists copies them into the combos and the keyword selector.
		/// </summary>
		public GalleryGalleryTasksPage()
		{
			InitializeComponent();

			_shippedDomainCategoryList = new List<string>();
			_shippedAllDomainSubcategoriesList = new List<string>();
			_shippedIBMSMF_DB2CICSList = new List<string>();
			_shippedIBMSMF_DB2DDFList = new List<string>();
			_shippedIBMSMF_DB2BatchList = new List<string>();
			_shippedIBMSMF_DB2GlobalList = new List<string>();
			_shippedIBMSMF_CICSList = new List<string>();
			_shippedIBMSMF_JOBSList = new List<string>();
			_shippedIBMSMF_OMVSList = new List<string>();
			_shippedIBMSMF_TSOList = new List<string>();
			_shippedIBMSMF_RMFGoalModeServiceList = new List<string>();
			_shippedIBMSMF_RMFDeviceList = new List<string>();
			_shippedIBMSMF_RMFProcessorList = new List<string>();
			_shippedSNMP_IFList = new List<string>();
			_shippedSNMP_IPList = new List<string>();
			_shippedSNMP_TCPList = new List<string>();
			_shippedSNMP_ICMPList = new List<string>();
			_shippedSNMP_UDPList = new List<string>();
			_shippedBMCPerfMgr_CPUUnixList = new List<string>();
			_shippedBMCPerfMgr_CPUWindowsList = new List<string>();
			_shippedJobScheduleList = new List<string>();
			_shippedKeywordsList = new List<string>();

			// Categories are added grouped by source. LoadMetadataLists sets Sorted on the
			// category combo, so this order does not reach the user.
			_shippedDomainCategoryList.Add(Strings.DomainCategory_DTPerfSentry_ExchangeInfoStore);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_DTPerfSentry_ExchangeInfoStoreMailbox);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_DTPerfSentry_ExchangeInfoStorePrivate);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_DTPerfSentry_ExchangeInfoStorePublic);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_DTPerfSentry_ExchangeMailServer);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_DTPerfSentry_ServerDisk);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_DTPerfSentry_ServerNetwork);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_DTPerfSentry_ServerPagingFile);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_DTPerfSentry_ServerPhysicalDisk);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_DTPerfSentry_ServerProcessorCPU);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_DTPerfSentry_ServerSystem);

			_shippedDomainCategoryList.Add(Strings.DomainCategory_HPPerfAgent_DiskUnix);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_HPPerfAgent_LogicalSystemUnix);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_HPPerfAgent_NetworkUnix);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_HPPerfAgent_ProcessorCPUUnix);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_HPPerfAgent_SystemUnix);

			_shippedDomainCategoryList.Add(Strings.DomainCategory_HPPerfAgent_DiskWindows);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_HPPerfAgent_NetworkWindows);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_HPPerfAgent_ProcessorCPUWindows);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_HPPerfAgent_SystemWindows);

			_shippedDomainCategoryList.Add(Strings.DomainCategory_HPReporter_DiskUnix);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_HPReporter_LogicalSystemUnix);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_HPReporter_NetworkUnix);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_HPReporter_ProcessorCPUUnix);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_HPReporter_SystemUnix);

			_shippedDomainCategoryList.Add(Strings.DomainCategory_HPReporter_DiskWindows);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_HPReporter_NetworkWindows);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_HPReporter_ProcessorCPUWindows);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_HPReporter_SystemWindows);

			_shippedDomainCategoryList.Add(Strings.DomainCategory_SAR_Disk);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_SAR_Network);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_SAR_ProcessorCPU);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_SAR_System);
			
            _shippedDomainCategoryList.Add(Strings.DomainCategory_BMCPerfMgr_DiskUnix);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_BMCPerfMgr_FileSystemUnix);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_BMCPerfMgr_CPUUnix);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_BMCPerfMgr_KernelUnix);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_BMCPerfMgr_MemoryUnix);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_BMCPerfMgr_NetworkUnix);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_BMCPerfMgr_ProcessUnix);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_BMCPerfMgr_SwapUnix);

			_shippedDomainCategoryList.Add(Strings.DomainCategory_BMCPerfMgr_CPUWindows);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_BMCPerfMgr_CacheWindows);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_BMCPerfMgr_LogicalDiskWindows);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_BMCPerfMgr_MemoryWindows);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_BMCPerfMgr_NetworkWindows);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_BMCPerfMgr_PagingFileWindows);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_BMCPerfMgr_PhysicalDiskWindows);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_BMCPerfMgr_SystemWindows);

			_shippedDomainCategoryList.Add(Strings.DomainCategory_IBMSMF_CICS);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_IBMSMF_DB2Global);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_IBMSMF_DB2Batch);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_IBMSMF_DB2CICS);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_IBMSMF_DB2DDF);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_IBMSMF_JOBS);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_IBMSMF_OMVS);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_IBMSMF_RMFCecLpar);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_IBMSMF_RMFDevice);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_IBMSMF_RMFGoalModeService);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_IBMSMF_RMFInterval);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_IBMSMF_RMFLpar);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_IBMSMF_RMFPagingAndSwapping);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_IBMSMF_RMFPagingFile);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_IBMSMF_RMFProcessor);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_IBMSMF_RMFSystem);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_IBMSMF_RMFWorkload);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_IBMSMF_RMFWorkloadPeriod);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_IBMSMF_TSO);
			
            _shippedDomainCategoryList.Add(Strings.DomainCategory_MSScom_ExchangeDisk);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_MSScom_ExchangeInfoStore);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_MSScom_ExchangeInfoStoreMailbox);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_MSScom_ExchangeInfoStorePublic);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_MSScom_ExchangeMailServer);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_MSScom_ExchangeNetwork);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_MSScom_ExchangePagingFile);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_MSScom_ExchangePhysicalDisk);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_MSScom_ServerDisk);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_MSScom_ServerNetwork);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_MSScom_ServerPagingFile);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_MSScom_ServerPhysicalDisk);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_MSScom_ServerProcessorCPU);
            _shippedDomainCategoryList.Add(Strings.DomainCategory_MSScom_ServerSystem);

			_shippedDomainCategoryList.Add(Strings.DomainCategory_SNMP_System);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_SNMP_IF);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_SNMP_IP);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_SNMP_TCP);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_SNMP_ICMP);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_SNMP_UDP);
			
			_shippedDomainCategoryList.Add(Strings.DomainCategory_VMware_GuestNetwork);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_VMware_GuestDisk);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_VMware_GuestSystem);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_VMware_GuestStorage);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_VMware_HostNetwork);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_VMware_HostDisk);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_VMware_HostSystem);
			_shippedDomainCategoryList.Add(Strings.DomainCategory_VMware_HostStorage);

			// The subcategory combo is sorted as well, so the order of additions here and in the
			// per-category lists below has no visible effect.
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_Abends);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_Applid);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_ApplicationId);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_ApplicationIdTransactionId);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_AttachType);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_AttachmentType);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_AttachmentTypeConnectionName);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_AttachTypeJob);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_ClientApplication);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_ClientPlatformApplication);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_ConnectionId);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_ConnectionIdJob);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_Connections);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_ConnectionName);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_ConnectionType);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_CorrelationId);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_Environment);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_Group);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_GroupId);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_IndividualJobDetail);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_IndividualSessionDetail);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_Job);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_JobClass);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_JobJesNumber);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_JobNameAttachmentType);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_JobNameSummary);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_JobNamePlanName);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_JobSubmitClass);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_JobTsoApplid);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_LocalRemoteNetwork);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_Location);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_Machine);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_NetworkLocation);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_Plan);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_PlanJob);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_PlanName);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_ProcessEnvironment);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_RMFCpuProcessor);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_RMFDisk);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_RMFExecutionVelocity);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_RMFIfaZipEngines);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_RMFPercentileResponse);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_RMFSystemDiscretionary);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_RMFTape);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_ServiceClass);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_SessionNameSummary);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_SysName);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_SystemName);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_Subsystem);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_Sysplex);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_System);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_Tape);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_Transaction);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_TransactionId);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_TransactionIdApplicationIdUserId);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_TransactionIdPlanName);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_TransactionPlan);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_ThreadType);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_User);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_UserId);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_UserIdTransactionId);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_IF);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_IFDevice);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_IFInterface);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_IP);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_IPDevice);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_IPInterface);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_TCP);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_TCPDevice);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_ICMP);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_ICMPDevice);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_UDP);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_UDPDevice);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_GlobalCpuUnix);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_ProcessorCpuUnix);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_GlobalCpuWindows);
			_shippedAllDomainSubcategoriesList.Add(Strings.DomainSubcategory_ProcessorCpuWindows);
			
			// Per-category reserved lists. Each is stored by reference in the dictionary below, so
			// changing one changes what FillDomainSubcategoryItems shows for that category.
			_shippedIBMSMF_DB2CICSList.Add(Strings.DomainSubcategory_ConnectionName);
			_shippedIBMSMF_DB2CICSList.Add(Strings.DomainSubcategory_CorrelationId);
			_shippedIBMSMF_DB2CICSList.Add(Strings.DomainSubcategory_PlanName);
			_shippedIBMSMF_DB2CICSList.Add(Strings.DomainSubcategory_TransactionId);
			_shippedIBMSMF_DB2CICSList.Add(Strings.DomainSubcategory_TransactionIdPlanName);

			_shippedIBMSMF_DB2DDFList.Add(Strings.DomainSubcategory_AttachmentType);
			_shippedIBMSMF_DB2DDFList.Add(Strings.DomainSubcategory_ClientPlatformApplication);
			_shippedIBMSMF_DB2DDFList.Add(Strings.DomainSubcategory_JobNameAttachmentType);
			_shippedIBMSMF_DB2DDFList.Add(Strings.DomainSubcategory_NetworkLocation);
			_shippedIBMSMF_DB2DDFList.Add(Strings.DomainSubcategory_ServiceClass);
			
			_shippedIBMSMF_DB2BatchList.Add(Strings.DomainSubcategory_AttachmentType);
			_shippedIBMSMF_DB2BatchList.Add(Strings.DomainSubcategory_ConnectionName);
			_shippedIBMSMF_DB2BatchList.Add(Strings.DomainSubcategory_JobName);
			_shippedIBMSMF_DB2BatchList.Add(Strings.DomainSubcategory_JobNameAttachmentType);
			_shippedIBMSMF_DB2BatchList.Add(Strings.DomainSubcategory_JobNameConnectionName);
			_shippedIBMSMF_DB2BatchList.Add(Strings.DomainSubcategory_JobNamePlanName);
			_shippedIBMSMF_DB2BatchList.Add(Strings.DomainSubcategory_Location);
			_shippedIBMSMF_DB2BatchList.Add(Strings.DomainSubcategory_PlanName);
			
			_shippedIBMSMF_DB2GlobalList.Add(Strings.DomainSubcategory_AttachmentType);
			_shippedIBMSMF_DB2GlobalList.Add(Strings.DomainSubcategory_AttachmentTypeConnectionName);
			_shippedIBMSMF_DB2GlobalList.Add(Strings.DomainSubcategory_ConnectionName);
			_shippedIBMSMF_DB2GlobalList.Add(Strings.DomainSubcategory_ConnectionType);
			_shippedIBMSMF_DB2GlobalList.Add(Strings.DomainSubcategory_CorrelationId);
			_shippedIBMSMF_DB2GlobalList.Add(Strings.DomainSubcategory_JobNameAttachmentType);
			_shippedIBMSMF_DB2GlobalList.Add(Strings.DomainSubcategory_Location);
			_shippedIBMSMF_DB2GlobalList.Add(Strings.DomainSubcategory_PlanName);
			_shippedIBMSMF_DB2GlobalList.Add(Strings.DomainSubcategory_ProcessEnvironment);
			_shippedIBMSMF_DB2GlobalList.Add(Strings.DomainSubcategory_Subsystem);
			_shippedIBMSMF_DB2GlobalList.Add(Strings.DomainSubcategory_ThreadType);
			_shippedIBMSMF_DB2GlobalList.Add(Strings.DomainSubcategory_TransactionId);

			_shippedIBMSMF_CICSList.Add(Strings.DomainSubcategory_ApplicationId);
			_shippedIBMSMF_CICSList.Add(Strings.DomainSubcategory_ApplicationIdTransactionId);
			_shippedIBMSMF_CICSList.Add(Strings.DomainSubcategory_ProcessEnvironment);
			_shippedIBMSMF_CICSList.Add(Strings.DomainSubcategory_System);
			_shippedIBMSMF_CICSList.Add(Strings.DomainSubcategory_TransactionId);
			_shippedIBMSMF_CICSList.Add(Strings.DomainSubcategory_TransactionIdApplicationIdUserId);
			_shippedIBMSMF_CICSList.Add(Strings.DomainSubcategory_UserIdTransactionId);

			_shippedIBMSMF_JOBSList.Add(Strings.DomainSubcategory_Abends);
			_shippedIBMSMF_JOBSList.Add(Strings.DomainSubcategory_GroupId);
			_shippedIBMSMF_JOBSList.Add(Strings.DomainSubcategory_IndividualJobDetail);
			_shippedIBMSMF_JOBSList.Add(Strings.DomainSubcategory_JobNameSummary);
			_shippedIBMSMF_JOBSList.Add(Strings.DomainSubcategory_JobSubmitClass);
			_shippedIBMSMF_JOBSList.Add(Strings.DomainSubcategory_ServiceClass);
			_shippedIBMSMF_JOBSList.Add(Strings.DomainSubcategory_SysName);
			_shippedIBMSMF_JOBSList.Add(Strings.DomainSubcategory_Sysplex);
			_shippedIBMSMF_JOBSList.Add(Strings.DomainSubcategory_System);
			_shippedIBMSMF_JOBSList.Add(Strings.DomainSubcategory_Tape);
			_shippedIBMSMF_JOBSList.Add(Strings.DomainSubcategory_UserId);

			_shippedIBMSMF_TSOList.Add(Strings.DomainSubcategory_Abends);
			_shippedIBMSMF_TSOList.Add(Strings.DomainSubcategory_GroupId);
			_shippedIBMSMF_TSOList.Add(Strings.DomainSubcategory_IndividualSessionDetail);
			_shippedIBMSMF_TSOList.Add(Strings.DomainSubcategory_ServiceClass);
			_shippedIBMSMF_TSOList.Add(Strings.DomainSubcategory_SessionNameSummary);
			_shippedIBMSMF_TSOList.Add(Strings.DomainSubcategory_SysName);
			_shippedIBMSMF_TSOList.Add(Strings.DomainSubcategory_Sysplex);
			_shippedIBMSMF_TSOList.Add(Strings.DomainSubcategory_System);
			_shippedIBMSMF_TSOList.Add(Strings.DomainSubcategory_UserId);

			_shippedIBMSMF_OMVSList.Add(Strings.DomainSubcategory_Abends);
			_shippedIBMSMF_OMVSList.Add(Strings.DomainSubcategory_GroupId);
			_shippedIBMSMF_OMVSList.Add(Strings.DomainSubcategory_IndividualSessionDetail);
			_shippedIBMSMF_OMVSList.Add(Strings.DomainSubcategory_ServiceClass);
			_shippedIBMSMF_OMVSList.Add(Strings.DomainSubcategory_SessionNameSummary);
			_shippedIBMSMF_OMVSList.Add(Strings.DomainSubcategory_SysName);
			_shippedIBMSMF_OMVSList.Add(Strings.DomainSubcategory_Sysplex);
			_shippedIBMSMF_OMVSList.Add(Strings.DomainSubcategory_System);
			_shippedIBMSMF_OMVSList.Add(Strings.DomainSubcategory_UserId);
			
			_shippedIBMSMF_RMFGoalModeServiceList.Add(Strings.DomainSubcategory_RMFSystemDiscretionary);
			_shippedIBMSMF_RMFGoalModeServiceList.Add(Strings.DomainSubcategory_RMFPercentileResponse);
			_shippedIBMSMF_RMFGoalModeServiceList.Add(Strings.DomainSubcategory_RMFExecutionVelocity);

			_shippedIBMSMF_RMFDeviceList.Add(Strings.DomainSubcategory_RMFTape);
			_shippedIBMSMF_RMFDeviceList.Add(Strings.DomainSubcategory_RMFDisk);
			
			_shippedIBMSMF_RMFProcessorList.Add(Strings.DomainSubcategory_RMFCpuProcessor);
			_shippedIBMSMF_RMFProcessorList.Add(Strings.DomainSubcategory_RMFIfaZipEngines);
			
			_shippedSNMP_IFList.Add(Strings.DomainSubcategory_IF);
			_shippedSNMP_IFList.Add(Strings.DomainSubcategory_IFDevice);
			_shippedSNMP_IFList.Add(Strings.DomainSubcategory_IFInterface);

			_shippedSNMP_IPList.Add(Strings.DomainSubcategory_IP);
			_shippedSNMP_IPList.Add(Strings.DomainSubcategory_IPDevice);
			_shippedSNMP_IPList.Add(Strings.DomainSubcategory_IPInterface);

			_shippedSNMP_TCPList.Add(Strings.DomainSubcategory_TCP);
			_shippedSNMP_TCPList.Add(Strings.DomainSubcategory_TCPDevice);

			_shippedSNMP_ICMPList.Add(Strings.DomainSubcategory_ICMP);
			_shippedSNMP_ICMPList.Add(Strings.DomainSubcategory_ICMPDevice);

			_shippedSNMP_UDPList.Add(Strings.DomainSubcategory_UDP);
			_shippedSNMP_UDPList.Add(Strings.DomainSubcategory_UDPDevice);

			_shippedBMCPerfMgr_CPUUnixList.Add(Strings.DomainSubcategory_GlobalCpuUnix);
			_shippedBMCPerfMgr_CPUUnixList.Add(Strings.DomainSubcategory_ProcessorCpuUnix);

			_shippedBMCPerfMgr_CPUWindowsList.Add(Strings.DomainSubcategory_GlobalCpuWindows);
			_shippedBMCPerfMgr_CPUWindowsList.Add(Strings.DomainSubcategory_ProcessorCpuWindows);

			// Shown in exactly this order, followed by the user's schedules, because
			// LoadMetadataLists turns sorting off for the schedule combo.
			_shippedJobScheduleList.Add(Strings.GalleryGalleryTasksPage_JobSchedule_Daily);
			_shippedJobScheduleList.Add(Strings.GalleryGalleryTasksPage_JobSchedule_Weekly);
			_shippedJobScheduleList.Add(Strings.GalleryGalleryTasksPage_JobSchedule_Monthly);
			_shippedJobScheduleList.Add(Strings.GalleryGalleryTasksPage_JobSchedule_Quarterly);
			_shippedJobScheduleList.Add(Strings.GalleryGalleryTasksPage_JobSchedule_Yearly);
			
			// Shipped keywords come first in the selector's available list, and user keywords are
			// appended after them.
			_shippedKeywordsList.Add(Strings.Keyword_Bottom);
			_shippedKeywordsList.Add(Strings.Keyword_CPU);
			_shippedKeywordsList.Add(Strings.Keyword_Critical);
			_shippedKeywordsList.Add(Strings.Keyword_Device);
			_shippedKeywordsList.Add(Strings.Keyword_ElapsedTime);
			_shippedKeywordsList.Add(Strings.Keyword_EventCount);
			_shippedKeywordsList.Add(Strings.Keyword_Favorite);
			_shippedKeywordsList.Add(Strings.Keyword_Interface);
			_shippedKeywordsList.Add(Strings.Keyword_IO);
			_shippedKeywordsList.Add(Strings.Keyword_KeyMeasures);
			_shippedKeywordsList.Add(Strings.Keyword_LevelOfService);
			_shippedKeywordsList.Add(Strings.Keyword_Locking);
			_shippedKeywordsList.Add(Strings.Keyword_Memory);
			_shippedKeywordsList.Add(Strings.Keyword_PagingSwap);
			_shippedKeywordsList.Add(Strings.Keyword_Queueing);
			_shippedKeywordsList.Add(Strings.Keyword_ResponseTime);
			_shippedKeywordsList.Add(Strings.Keyword_ServiceUsage);
			_shippedKeywordsList.Add(Strings.Keyword_Storage);
			_shippedKeywordsList.Add(Strings.Keyword_Throughput);
			_shippedKeywordsList.Add(Strings.Keyword_Top);
			_shippedKeywordsList.Add(Strings.Keyword_Availability);
			_shippedKeywordsList.Add(Strings.Keyword_ErrorRates);
			_shippedKeywordsList.Add(Strings.Keyword_Connections);
			_shippedKeywordsList.Add(Strings.Keyword_Excp);
			_shippedKeywordsList.Add(Strings.Keyword_Mips);
			_shippedKeywordsList.Add(Strings.Keyword_Msu);
			_shippedKeywordsList.Add(Strings.Keyword_MultiEngine);
			_shippedKeywordsList.Add(Strings.Keyword_Utilization);
			_shippedKeywordsList.Add(Strings.Keyword_zAAP);
			_shippedKeywordsList.Add(Strings.Keyword_zIIP);

			// One empty list instance is shared by every category without reserved subcategories.
			// FillDomainSubcategoryItems only reads it, so for those categories the combo gets
			// just the blank entry plus the user-defined subcategories.
			List<string> emptyList = new List<string>();

			// Dictionary.Add throws ArgumentException on a repeated key, so two category resource
			// strings with identical text would make the constructor fail.
			_domainSubcategoryDictionary = new Dictionary<string, List<string>>();
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_IBMSMF_DB2CICS, _shippedIBMSMF_DB2CICSList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_IBMSMF_DB2DDF, _shippedIBMSMF_DB2DDFList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_IBMSMF_DB2Batch, _shippedIBMSMF_DB2BatchList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_IBMSMF_DB2Global, _shippedIBMSMF_DB2GlobalList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_IBMSMF_CICS, _shippedIBMSMF_CICSList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_IBMSMF_JOBS, _shippedIBMSMF_JOBSList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_IBMSMF_TSO, _shippedIBMSMF_TSOList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_IBMSMF_OMVS, _shippedIBMSMF_OMVSList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_IBMSMF_RMFGoalModeService, _shippedIBMSMF_RMFGoalModeServiceList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_IBMSMF_RMFDevice, _shippedIBMSMF_RMFDeviceList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_IBMSMF_RMFProcessor, _shippedIBMSMF_RMFProcessorList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_SNMP_IF, _shippedSNMP_IFList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_SNMP_IP, _shippedSNMP_IPList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_SNMP_TCP, _shippedSNMP_TCPList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_SNMP_ICMP, _shippedSNMP_ICMPList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_SNMP_UDP, _shippedSNMP_UDPList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_BMCPerfMgr_CPUUnix, _shippedBMCPerfMgr_CPUUnixList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_BMCPerfMgr_CPUWindows, _shippedBMCPerfMgr_CPUWindowsList);

			// Each remaining shipped category is entered with the empty list so that it is found
			// as a key. Without its entry it would fall through to the full subcategory list
			// instead.
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_DTPerfSentry_ExchangeInfoStore, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_DTPerfSentry_ExchangeInfoStoreMailbox, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_DTPerfSentry_ExchangeInfoStorePrivate, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_DTPerfSentry_ExchangeInfoStorePublic, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_DTPerfSentry_ExchangeMailServer, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_DTPerfSentry_ServerDisk, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_DTPerfSentry_ServerNetwork, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_DTPerfSentry_ServerPagingFile, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_DTPerfSentry_ServerPhysicalDisk, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_DTPerfSentry_ServerProcessorCPU, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_DTPerfSentry_ServerSystem, emptyList);

			_domainSubcategoryDictionary.Add(Strings.DomainCategory_HPPerfAgent_DiskUnix, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_HPPerfAgent_LogicalSystemUnix, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_HPPerfAgent_NetworkUnix, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_HPPerfAgent_ProcessorCPUUnix, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_HPPerfAgent_SystemUnix, emptyList);

			_domainSubcategoryDictionary.Add(Strings.DomainCategory_HPPerfAgent_DiskWindows, emptyList);

			_domainSubcategoryDictionary.Add(Strings.DomainCategory_HPPerfAgent_NetworkWindows, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_HPPerfAgent_ProcessorCPUWindows, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_HPPerfAgent_SystemWindows, emptyList);

			_domainSubcategoryDictionary.Add(Strings.DomainCategory_HPReporter_DiskUnix, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_HPReporter_LogicalSystemUnix, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_HPReporter_NetworkUnix, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_HPReporter_ProcessorCPUUnix, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_HPReporter_SystemUnix, emptyList);

			_domainSubcategoryDictionary.Add(Strings.DomainCategory_HPReporter_DiskWindows, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_HPReporter_NetworkWindows, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_HPReporter_ProcessorCPUWindows, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_HPReporter_SystemWindows, emptyList);

			_domainSubcategoryDictionary.Add(Strings.DomainCategory_SAR_Disk, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_SAR_Network, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_SAR_ProcessorCPU, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_SAR_System, emptyList);
			
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_BMCPerfMgr_DiskUnix, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_BMCPerfMgr_FileSystemUnix, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_BMCPerfMgr_KernelUnix, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_BMCPerfMgr_MemoryUnix, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_BMCPerfMgr_NetworkUnix, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_BMCPerfMgr_ProcessUnix, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_BMCPerfMgr_SwapUnix, emptyList);

			_domainSubcategoryDictionary.Add(Strings.DomainCategory_BMCPerfMgr_CacheWindows, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_BMCPerfMgr_LogicalDiskWindows, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_BMCPerfMgr_MemoryWindows, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_BMCPerfMgr_NetworkWindows, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_BMCPerfMgr_PagingFileWindows, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_BMCPerfMgr_PhysicalDiskWindows, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_BMCPerfMgr_SystemWindows, emptyList);

			_domainSubcategoryDictionary.Add(Strings.DomainCategory_IBMSMF_RMFCecLpar, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_IBMSMF_RMFInterval, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_IBMSMF_RMFLpar, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_IBMSMF_RMFPagingAndSwapping, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_IBMSMF_RMFPagingFile, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_IBMSMF_RMFSystem, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_IBMSMF_RMFWorkload, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_IBMSMF_RMFWorkloadPeriod, emptyList);
			
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_MSScom_ExchangeDisk, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_MSScom_ExchangeInfoStore, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_MSScom_ExchangeInfoStoreMailbox, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_MSScom_ExchangeInfoStorePublic, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_MSScom_ExchangeMailServer, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_MSScom_ExchangeNetwork, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_MSScom_ExchangePagingFile, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_MSScom_ExchangePhysicalDisk, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_MSScom_ServerDisk, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_MSScom_ServerNetwork, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_MSScom_ServerPagingFile, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_MSScom_ServerPhysicalDisk, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_MSScom_ServerProcessorCPU, emptyList);
            _domainSubcategoryDictionary.Add(Strings.DomainCategory_MSScom_ServerSystem, emptyList);

			_domainSubcategoryDictionary.Add(Strings.DomainCategory_SNMP_System, emptyList);
			
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_VMware_GuestDisk, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_VMware_GuestNetwork, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_VMware_GuestStorage, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_VMware_GuestSystem, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_VMware_HostDisk, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_VMware_HostNetwork, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_VMware_HostStorage, emptyList);
			_domainSubcategoryDictionary.Add(Strings.DomainCategory_VMware_HostSystem, emptyList);

			// Runs while _galleryTaskModel is still null, so this first pass fills the combos and
			// keywords but selects no graph format.
			LoadMetadataLists();
		}

		#endregion // Constructors

		/// <summary>
		/// Rebuilds every combo and the keyword selector from the shipped lists plus the user
		/// settings file, and creates that file with defaults if it is missing. Clearing the combos
		/// drops their current selections, so a caller that wants them back must run LoadGroupBox
		/// afterwards, as uiManageListsLink_LinkClicked does.
		/// </summary>
		private void LoadMetadataLists()
		{
			uiGraphFormatCombo.Items.Clear();
			uiDomainCategoryCombo.Items.Clear();
			uiDomainSubcategoryCombo.Items.Clear();
			uiJobScheduleCombo.Items.Clear();

			uiGraphFormatCombo.Items.Add(Strings.GalleryGalleryTasksPage_GraphFormat_ActiveX);
			uiGraphFormatCombo.Items.Add(Strings.GalleryGalleryTasksPage_GraphFormat_Java);
			uiGraphFormatCombo.Items.Add(Strings.GalleryGalleryTasksPage_GraphFormat_PNG);

			// The model is null on the constructor's call and set on later calls. A stored device
			// other than the three listed leaves the combo without a selection.
			if (_galleryTaskModel != null)
			{
				switch (_galleryTaskModel.GalleryTaskState.GalleryReportGraphDevice)
				{
					case GarretraGraphDevice.activex:
					{
						uiGraphFormatCombo.Text = Strings.GalleryGalleryTasksPage_GraphFormat_ActiveX;
						break;
					}
					case GarretraGraphDevice.java:
					{
						uiGraphFormatCombo.Text = Strings.GalleryGalleryTasksPage_GraphFormat_Java;
						break;
					}
					case GarretraGraphDevice.pngMagick:
					{
						uiGraphFormatCombo.Text = Strings.GalleryGalleryTasksPage_GraphFormat_PNG;
						break;
					}
				}
			}

			// A single space is the first category entry and stands for no category.
			// uiDomainCategoryCombo_SelectedIndexChanged disables the subcategory combo when it is
			// picked.
			uiDomainCategoryCombo.Items.Add(" ");
			foreach (string itemString in _shippedDomainCategoryList)
			{
				uiDomainCategoryCombo.Items.Add(itemString);
			}

			foreach (string itemString in _shippedJobScheduleList)
			{
				uiJobScheduleCombo.Items.Add(itemString);
			}

			// The file is named after the executing assembly. An assembly named Name gives
			// Name.Config.xml inside the helper's application data folder.
			_configFileName = string.Format("{0}.Config.xml", System.Reflection.Assembly.GetExecutingAssembly().GetName().Name);

			ITRMHelper helper = new ITRMHelper();
			_configFileFullName = string.Format("{0}\\{1}", helper.ApplicationDataFolder(), _configFileName);

			_settings = new GalleryUserSettings();
			XmlDocument xdoc = new XmlDocument();
			// With no resolver, external DTDs or entities referenced in the settings file are not
			// fetched during the load.
			xdoc.XmlResolver = null;

			// An existing file is parsed and restored; XmlDocument.Load throws on a malformed
			// file, and nothing here catches it. A missing file is created from default settings
			// so the next load finds it.
			if (System.IO.File.Exists(_configFileFullName))
			{
				xdoc.Load(_configFileFullName);
				_settings.RestoreSettingsFromXml(xdoc.OuterXml);
			}
			else
			{
				_settings.Initialize();

				xdoc.LoadXml(_settings.GetXmlSettings());
				xdoc.Save(_configFileFullName);
			}

			// User categories are appended after the shipped ones, and Sorted then orders the
			// whole combo, so user and shipped entries end up interleaved alphabetically.
			if (_settings.DomainCategoryList.Count > 0)
			{
				foreach (string itemString in _settings.DomainCategoryList)
				{
					uiDomainCategoryCombo.Items.Add(itemString);
				}
			}
			uiDomainCategoryCombo.Sorted = true;

			if (_settings.JobScheduleList.Count > 0)
			{
				foreach (string itemString in _settings.JobScheduleList)
				{
					uiJobScheduleCombo.Items.Add(itemString);
				}
			}
			// Unsorted, so the shipped Daily-to-Yearly order is kept and user schedules follow it.
			uiJobScheduleCombo.Sorted = false;

			List<string> userTempKeywordsList = new List<string>();

			if (_settings.KeywordsList.Count > 0)
			{
				foreach (string itemString in _settings.KeywordsList)
				{
					userTempKeywordsList.Add(itemString);
				}
			}

			// Available keywords are the shipped ones first, then the user ones. A user keyword
			// equal to a shipped one appears twice, because duplicates are not removed.
			List<string> tempKeywordsList = new List<string>();

			foreach (string itemString in _shippedKeywordsList)
			{
				tempKeywordsList.Add(itemString);
			}
			foreach (string itemString in userTempKeywordsList)
			{
				tempKeywordsList.Add(itemString);
			}

			uiKeywordSelector.KeywordsAvailableList = tempKeywordsList;

			// Selected keywords that are no longer available are gathered first, because removing
			// them from KeywordsSelectedList while a foreach enumerates it would throw. For example,
			// if CPU and Foo are selected and Foo is no longer available, only Foo is removed.
			List<string> unavailableKeywordsList = new List<string>();

			foreach (string itemString in uiKeywordSelector.KeywordsSelectedList)
			{
				if (!tempKeywordsList.Contains(itemString))
				{
					unavailableKeywordsList.Add(itemString);
				}
			}

			foreach (string itemString in unavailableKeywordsList)
			{
				uiKeywordSelector.KeywordsSelectedList.Remove(itemString);
			}
		}

		#region Properties

		/// <summary>
		/// Hidden from the property grid. The host assigns it in code before the page is shown, and
		/// every load and save reads the task state through it.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public GalleryModel GalleryTaskModel
		{
			get { return _galleryTaskModel; }
			set { _galleryTaskModel = value; }
		}

		#endregion // Properties

		#region Public Methods

		/// <summary>
		/// Called each time the page is about to be shown. Task rows are rebuilt first, then
		/// LoadGroupBox restores the controls from the settings loaded earlier. Only after that is
		/// the settings file re-read, so later saves start from what is on disk.
		/// </summary>
		public override void BeforeDisplay()
		{
			base.BeforeDisplay();

			// Update our view, as the consumer may have updated it.
			if (GalleryTaskModel != null)
			{
				LoadProjectTasks();
				LoadGroupBox();

				_settings = new GalleryUserSettings();
				XmlDocument xdoc = new XmlDocument();
				xdoc.XmlResolver = null;

				if (System.IO.File.Exists(_configFileFullName))
				{
					xdoc.Load(_configFileFullName);
					_settings.RestoreSettingsFromXml(xdoc.OuterXml);
				}
				else
				{
					_settings.Initialize();

					xdoc.LoadXml(_settings.GetXmlSettings());
					xdoc.Save(_configFileFullName);
				}
			}
		}

		#endregion // Public Methods

		/// <summary>
		/// Rebuilds the checkable task list from the current flow and keeps the state's
		/// GalleryReportTaskList in step. Existing entries are refreshed and new qualifying tasks
		/// are added unchecked. Entries for tasks that are no longer listed stay in the state,
		/// unchecked, so they neither enable Finish nor reach the program.
		/// </summary>
		private void LoadProjectTasks()
		{
			this.Cursor = Cursors.WaitCursor;

			ITRMHelper helper = new ITRMHelper(GalleryTaskModel.Consumer);

			uiTaskListView.Items.Clear();
			List<string> listedTaskKeys = new List<string>();

			// A new image list is made for each rebuild and shared by the large and small views,
			// and the one it replaces is disposed. It is keyed by the same string used as each
			// row's ImageKey.
			if (uiTaskListView.SmallImageList != null)
			{
				uiTaskListView.SmallImageList.Dispose();
			}
			ImageList imgs = new ImageList();
			uiTaskListView.LargeImageList = imgs;
			uiTaskListView.SmallImageList = imgs;

			ISASProjectProcessFlow flow = GalleryTaskModel.Consumer.GetThisProcessFlow();
			_thisGalleryTask = GalleryTaskModel.Consumer.GetThisTask();
			// Project user, project name and flow name are written into the state on every load,
			// so they follow renames made since the last display.
			GalleryTaskModel.GalleryTaskState.GalleryTaskEGUserName = GalleryTaskModel.Consumer.GetProject().ModifiedByUserId;
			GalleryTaskModel.GalleryTaskState.GalleryTaskProjectName = GalleryTaskModel.Consumer.GetProject().Name;
			GalleryTaskModel.GalleryTaskState.GalleryTaskProcessFlowName = flow.Name;

			// A task is listed when it produces list output, has custom code or is a Custom task,
			// and is also not fed by a list input, not another gallery task and not this task. For
			// example, a Custom task whose first input is a list is skipped, while a Custom task
			// with a non-list input is listed.
			foreach (ISASProjectTask ptask in flow.GetTasks())
			{
				bool hasGraphResult = false;
				bool hasPerformanceDataSource = false;
				bool hasCustomCode = false;
				bool hasListResource = false;
				bool isAnITRMGalleryReportTask = false;
				
				// Custom tasks count as graph producers, and for them the creation and
				// modification details are not queried further down.
				if (ptask.TaskType == TaskType.Custom.ToString())
				{
					hasGraphResult = true;
				}

				// Check to see if it uses ITRM input
				List<ISASProjectData> indata = ptask.GetInputDataList();

				// Only the first input is examined. A task with no inputs counts as having no list
				// source.
				if (indata.Count > 0 && indata[0].InputType == GARRETRA.Shared.AddIns.InputResourceType.List)
				{
					hasPerformanceDataSource = true;
				}

				// The helper sets both flags through ref parameters. Both start false, so a task
				// where the helper finds neither keeps them false.
				helper.IsCustomTaskOrGeneratesListOutput(ptask, ref hasCustomCode, ref hasListResource);

				// Internal state is parsed only when it is present; LoadXml throws XmlException on
				// state that is not well-formed XML. The XPath matches only a root element named
				// Gallery carrying a TaskAssembly attribute, and either spelling of the assembly
				// name marks the task as another gallery task.
				if (ptask.InternalState != null && ptask.InternalState != "")
				{
					XmlDocument xdoc = new XmlDocument();
					xdoc.XmlResolver = null;
					xdoc.LoadXml(ptask.InternalState);

					XmlNode node = xdoc.SelectSingleNode("/Gallery[@TaskAssembly]");

					if (node != null)
					{
						string assemblyName = node.Attributes["TaskAssembly"].InnerText;
						if (assemblyName.Contains(GalleryState.ITRMGALLERY_TASKNAME1) || assemblyName.Contains(GalleryState.ITRMGALLERY_TASKNAME2))
						{
							isAnITRMGalleryReportTask = true;
						}
					}
				}
				bool isItThisGalleryTask = false;
				
				// Whether a task is this task is decided by comparing the hash codes of the two
				// task objects.
				if (GalleryTaskModel.Consumer.GetThisTask().GetHashCode() == ptask.GetHashCode())
				{
					isItThisGalleryTask = true;
				}

				if (hasListResource || hasCustomCode || hasGraphResult)
				{
					if (!hasPerformanceDataSource && !isAnITRMGalleryReportTask && !isItThisGalleryTask)
					{
						// The task's hash code as a string is the single key for its icon, its
						// row's ImageKey and its GalleryReportTask entry. A saved checked state is
						// found again only if the object yields the same hash code on the next
						// load.
						ISASProjectItem item = ptask;
						
						System.Drawing.Icon icon = item.GetIcon(true); 
						imgs.Images.Add(item.GetHashCode().ToString(), icon);

						// The row's Tag holds the task itself, and uiTaskListView_ItemChecked
						// reads it back to build the state key and the flow link.
						ListViewItem tempViewItem = new ListViewItem();
						tempViewItem.ImageKey = ptask.GetHashCode().ToString();
						tempViewItem.Text = item.Name;
						tempViewItem.Tag = item;

						GalleryReportTask tempGalTask = null;
						// These defaults apply when the helper is not asked. For Custom tasks the
						// dates become the current time and the user ID stays empty.
						DateTime taskCreatedOnDateTime = DateTime.Now;
						DateTime taskLastModifiedOnDateTime = DateTime.Now;
						string taskModifiedByEGUserID = "";

						if (!hasGraphResult)
						{
							helper.EGTaskProperties(ptask, ref taskCreatedOnDateTime, ref taskLastModifiedOnDateTime, ref taskModifiedByEGUserID );
						}

						// An existing state entry with this key keeps its checked flag, which is
						// copied to the row, while its name, dates and user are refreshed from the
						// flow. A missing entry is created unchecked and appended to the state
						// list.
						tempGalTask = GalleryTaskModel.GalleryTaskState.GetGalleryReportTask(item.GetHashCode().ToString());
						if (tempGalTask != null)
						{
							tempViewItem.Checked = tempGalTask.ReportTaskChecked;

							tempGalTask.ReportTaskCreatedOnDateTime = taskCreatedOnDateTime;
							tempGalTask.ReportTaskLastModifiedOnDateTime = taskLastModifiedOnDateTime;
							tempGalTask.ReportTaskModifiedByEGUserID = taskModifiedByEGUserID;
							tempGalTask.ReportTaskName = item.Name;
							_galleryTaskModel.GalleryTaskState.UpdateGalleryReportTask(tempGalTask); 
						}
						else
						{
							tempGalTask = new GalleryReportTask(item.GetHashCode().ToString(),item.Name);
							tempGalTask.ReportTaskCreatedOnDateTime = taskCreatedOnDateTime;
							tempGalTask.ReportTaskLastModifiedOnDateTime = taskLastModifiedOnDateTime;
							tempGalTask.ReportTaskModifiedByEGUserID = taskModifiedByEGUserID;
							tempGalTask.ReportTaskName = item.Name;
							tempGalTask.ReportTaskChecked = false;
							_galleryTaskModel.GalleryTaskState.GalleryReportTaskList.Add(tempGalTask);
						}

						uiTaskListView.Items.Add(tempViewItem);
						listedTaskKeys.Add(item.GetHashCode().ToString());
					}
				}
			}
			foreach (GalleryReportTask grt in GalleryTaskModel.GalleryTaskState.GalleryReportTaskList)
			{
				if (!listedTaskKeys.Contains(grt.ReportTaskHashCode))
				{
					grt.ReportTaskChecked = false;
				}
			}

			// Selects and focuses the first row when the page is shown. An empty list leaves
			// selection and focus alone.
			if (uiTaskListView.Items.Count > 0)
			{
				uiTaskListView.Items[0].Selected = true;
				uiTaskListView.Select();
			}

			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Copies every right-hand control into the task state and marks the state as holding
		/// metadata. It then stores the last category, subcategory and schedule in the settings,
		/// writes the settings file, and raises the state change last. Graph format text that
		/// matches none of the three strings leaves the stored device unchanged.
		/// </summary>
		private void SaveGroupBox()
		{
			if (uiGraphFormatCombo.Text == Strings.GalleryGalleryTasksPage_GraphFormat_ActiveX)
			{
				_galleryTaskModel.GalleryTaskState.GalleryReportGraphDevice = GarretraGraphDevice.activex;
			}
			if (uiGraphFormatCombo.Text == Strings.GalleryGalleryTasksPage_GraphFormat_Java)
			{
				_galleryTaskModel.GalleryTaskState.GalleryReportGraphDevice = GarretraGraphDevice.java;
			}
			if (uiGraphFormatCombo.Text == Strings.GalleryGalleryTasksPage_GraphFormat_PNG)
			{
				_galleryTaskModel.GalleryTaskState.GalleryReportGraphDevice = GarretraGraphDevice.pngMagick;
			}
			// The up-down holds whole numbers from 1 to 9999 (set in InitializeComponent), so the
			// int conversion keeps the value as it is.
			_galleryTaskModel.GalleryTaskState.GalleryReportAgingPeriod = Convert.ToInt32(uiAgingUpDown.Value);
			_galleryTaskModel.GalleryTaskState.GalleryReportDomainCategory = uiDomainCategoryCombo.Text;
			_galleryTaskModel.GalleryTaskState.GalleryReportDomainSubcategory = uiDomainSubcategoryCombo.Text;
			_galleryTaskModel.GalleryTaskState.GalleryReportJobSchedule = uiJobScheduleCombo.Text;
			_galleryTaskModel.GalleryTaskState.GalleryReportKeywordsList = uiKeywordSelector.KeywordsSelectedList;
			// Once this is true, LoadGroupBox restores from the state rather than from host
			// options and the settings file.
			_galleryTaskModel.GalleryTaskState.HasReportMetadata = true;

			// Written just before SaveSettings so the last choices reach disk. A later reload of
			// _settings would otherwise discard them.
			_settings.LastDomainCategory = uiDomainCategoryCombo.Text;
			_settings.LastDomainSubcategory = uiDomainSubcategoryCombo.Text;
			_settings.LastJobSchedule = uiJobScheduleCombo.Text;

			SaveSettings();

			FireStateChanged(this, null);
		}

		/// <summary>
		/// Restores the controls from one of two sources. With HasReportMetadata set, every control
		/// comes from the task state. Otherwise the graph format comes from host options and the
		/// category, subcategory and schedule come from the settings file's last values, while the
		/// aging period and keywords stay as they are.
		/// </summary>
		private void LoadGroupBox()
		{
			if(_galleryTaskModel != null)
			{
				if (_galleryTaskModel.GalleryTaskState.HasReportMetadata == true)
				{
					uiUpperRightGroupBox.Text = Strings.GalleryGalleryTasksPage_GroupBoxTitle;
					GarretraGraphDevice tempGraphDevice = _galleryTaskModel.GalleryTaskState.GalleryReportGraphDevice;
					switch (tempGraphDevice)
					{
						case GarretraGraphDevice.activex:
						{
							uiGraphFormatCombo.Text = Strings.GalleryGalleryTasksPage_GraphFormat_ActiveX;
							break;
						}
						case GarretraGraphDevice.java:
						{
							uiGraphFormatCombo.Text = Strings.GalleryGalleryTasksPage_GraphFormat_Java;
							break;
						}
						case GarretraGraphDevice.pngMagick:
						{
							uiGraphFormatCombo.Text = Strings.GalleryGalleryTasksPage_GraphFormat_PNG;
							break;
						}
					}

					// NumericUpDown.Value throws ArgumentOutOfRangeException for values outside 1
					// to 9999, so the stored aging period must lie in that range.
					uiAgingUpDown.Value = _galleryTaskModel.GalleryTaskState.GalleryReportAgingPeriod;
					// The category is set before the subcategory. Selecting a different category
					// raises SelectedIndexChanged, which rebuilds the subcategory items and so
					// clears any subcategory chosen before it.
					uiDomainCategoryCombo.Text = _galleryTaskModel.GalleryTaskState.GalleryReportDomainCategory;
					uiJobScheduleCombo.Text = _galleryTaskModel.GalleryTaskState.GalleryReportJobSchedule;
					uiDomainSubcategoryCombo.Text = _galleryTaskModel.GalleryTaskState.GalleryReportDomainSubcategory;
					uiKeywordSelector.KeywordsSelectedList = _galleryTaskModel.GalleryTaskState.GalleryReportKeywordsList;
				}
				else
				{
					ITRMHelper helper = new ITRMHelper();
					// The three supported host devices map to their combo entries, and any other
					// device falls back to the PNG entry. For example, a host device outside those
					// three shows PNG.
					GarretraGraphDevice graphFormat = helper.GetEGOptionsGarretraGraphDevice();
				
					if (graphFormat == GarretraGraphDevice.activex ||
						graphFormat == GarretraGraphDevice.java ||
						graphFormat == GarretraGraphDevice.pngMagick)
					{
						switch(graphFormat)
						{
							case GarretraGraphDevice.activex:
							{
								uiGraphFormatCombo.Text = Strings.GalleryGalleryTasksPage_GraphFormat_ActiveX;
								break;
							}

							case GarretraGraphDevice.java:
							{
								uiGraphFormatCombo.Text = Strings.GalleryGalleryTasksPage_GraphFormat_Java;
								break;
							}

							case GarretraGraphDevice.pngMagick:
							{
								uiGraphFormatCombo.Text = Strings.GalleryGalleryTasksPage_GraphFormat_PNG;
								break;
							}
						}
					}
					else
					{
						uiGraphFormatCombo.Text = Strings.GalleryGalleryTasksPage_GraphFormat_PNG;
					}
				
                    // Empty or missing last values leave their combo unchanged. The category is
                    // again applied before the subcategory for the same reason as in the state
                    // branch.
                    if (!string.IsNullOrEmpty(_settings.LastDomainCategory))
                    {
                        uiDomainCategoryCombo.Text = _settings.LastDomainCategory;
                    }
					
					if (!string.IsNullOrEmpty(_settings.LastDomainSubcategory))
					{
						uiDomainSubcategoryCombo.Text = _settings.LastDomainSubcategory;
					}
					
					if (!string.IsNullOrEmpty(_settings.LastJobSchedule))
					{
						uiJobScheduleCombo.Text = _settings.LastJobSchedule;
					}
				}
			}
		}

		/// <summary>
		/// Overwrites the file with the whole current settings object, so that object must hold
		/// every user list as well as the last values. The path must already have been computed by
		/// LoadMetadataLists.
		/// </summary>
		private void SaveSettings()
		{
			XmlDocument xdoc = new XmlDocument();
			xdoc.LoadXml(_settings.GetXmlSettings());
			xdoc.Save(_configFileFullName);
		}

		/// <summary>
		/// Rebuilds the subcategory choices: a blank entry, the given reserved list, then every
		/// user-defined subcategory from the settings file, all sorted together. The blank entry
		/// and user subcategories are added whatever list is passed. It re-reads the settings file
		/// and replaces _settings, so unsaved last values on the previous instance are lost.
		/// </summary>
		private void FillDomainSubcategoryItems(List<string> itemList)
		{
			uiDomainSubcategoryCombo.Items.Clear();
			uiDomainSubcategoryCombo.Items.Add(" ");
			for(int i = 0; i < itemList.Count; i++)
			{
				uiDomainSubcategoryCombo.Items.Add(itemList[i]);
			}
			ITRMHelper helper = new ITRMHelper();

			_configFileName = string.Format("{0}.Config.xml", System.Reflection.Assembly.GetExecutingAssembly().GetName().Name);

			_configFileFullName = string.Format("{0}\\{1}", helper.ApplicationDataFolder(), _configFileName);

			_settings = new GalleryUserSettings();
			XmlDocument xdoc = new XmlDocument();
			xdoc.XmlResolver = null;

			if (System.IO.File.Exists(_configFileFullName))
			{
				xdoc.Load(_configFileFullName);
				_settings.RestoreSettingsFromXml(xdoc.OuterXml);
			}
			else
			{
				_settings.Initialize();

				xdoc.LoadXml(_settings.GetXmlSettings());
				xdoc.Save(_configFileFullName);
			}

			if (_settings.DomainSubcategoryList.Count > 0)
			{
				foreach (string itemString in _settings.DomainSubcategoryList)
				{
					uiDomainSubcategoryCombo.Items.Add(itemString);
				}
			}

			uiDomainSubcategoryCombo.Sorted = true;
		}

		/// <summary>
		/// Keeps the single column as wide as the list minus 4 pixels once the list is wider than
		/// 115 pixels; at 300 pixels the column becomes 296. At 115 or less the column keeps its
		/// width.
		/// </summary>
		private void uiTaskListView_SizeChanged(object sender, EventArgs e)
		{
			if (uiTaskListView.Width > 115)
			{
				uiTaskListView.Columns[0].Width = uiTaskListView.Width - 4;
			}
		}

		/// <summary>
		/// Runs every time focus leaves the page, so the state is updated and the settings file
		/// rewritten each time.
		/// </summary>
		private void GalleryGalleryTasksPage_Leave(object sender, EventArgs e)
		{
			SaveGroupBox();
		}

		/// <summary>
		/// Records the row's checked flag in its state entry and raises the state change. It then
		/// mirrors the choice as a flow link from the row's task to this task, with CanLink and
		/// AreLinked guarding the calls so an impossible or absent link is skipped. The lookup
		/// expects a state entry for the row, which LoadProjectTasks creates for every row it adds.
		/// </summary>
		private void uiTaskListView_ItemChecked(object sender, ItemCheckedEventArgs e)
		{
			GalleryReportTask tempGalTask = GalleryTaskModel.GalleryTaskState.GetGalleryReportTask(((ISASProjectItem)e.Item.Tag).GetHashCode().ToString());
			tempGalTask.ReportTaskChecked = e.Item.Checked;
			GalleryTaskModel.GalleryTaskState.UpdateGalleryReportTask(tempGalTask); 

			FireStateChanged( this, null );

			ISASProjectItem galleryTask = _thisGalleryTask;
			ISASProjectItem itemTask = (ISASProjectItem) e.Item.Tag;
			ISASProjectProcessFlow flow = GalleryTaskModel.Consumer.GetThisProcessFlow();

			if (e.Item.Checked == true)
			{
				if (flow.CanLink(itemTask, galleryTask) == true)
				{
					flow.AddLink(itemTask, galleryTask);
				}
			}
			else
			{
				if (flow.AreLinked(itemTask, galleryTask) == true)
				{
					flow.RemoveLink(itemTask, galleryTask);
				}
			}
		}

		/// <summary>
		/// Saves first, so the current choices are in the state with HasReportMetadata set. When
		/// the dialog closes with OK, the lists are rebuilt, which clears the selections, and
		/// LoadGroupBox puts them back from the state. Any other result changes nothing.
		/// </summary>
		private void uiManageListsLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			SaveGroupBox();

			ManageUserDefinedValuesForm manageForm = new ManageUserDefinedValuesForm();

			DialogResult result = manageForm.ShowDialog(this);
			if (result == DialogResult.OK)
			{
				LoadMetadataLists();
				LoadGroupBox();
			}
		}

		/// <summary>
		/// Accepts underscore, hyphen, letters, digits, control keys such as Backspace, and white
		/// space; every other character is suppressed by setting Handled. For example, 'a' and '-'
		/// pass while '.' and '/' are dropped.
		/// </summary>
		private void uiDomainCategoryCombo_KeyPress(object sender, KeyPressEventArgs e)
		{
			if(!((e.KeyChar == '_') || (e.KeyChar == '-') || (Char.IsLetterOrDigit(e.KeyChar)) || (Char.IsControl(e.KeyChar)) || (Char.IsWhiteSpace(e.KeyChar))))
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Same character filter as the category combo, applied to the subcategory combo.
		/// </summary>
		private void uiDomainSubcategoryCombo_KeyPress(object sender, KeyPressEventArgs e)
		{
			if(!((e.KeyChar == '_') || (e.KeyChar == '-') || (Char.IsLetterOrDigit(e.KeyChar)) || (Char.IsControl(e.KeyChar)) || (Char.IsWhiteSpace(e.KeyChar))))
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Same character filter, applied to the schedule combo.
		/// </summary>
		private void uiJobScheduleCombo_KeyPress(object sender, KeyPressEventArgs e)
		{
			if(!((e.KeyChar == '_') || (e.KeyChar == '-') || (Char.IsLetterOrDigit(e.KeyChar)) || (Char.IsControl(e.KeyChar)) || (Char.IsWhiteSpace(e.KeyChar))))
			{
				e.Handled = true;
			}
		}

		/// <summary>
		/// Same character filter, for a keyword combo.
		/// </summary>
		private void uiKeywordsCombo_KeyPress(object sender, KeyPressEventArgs e)
		{
			if(!((e.KeyChar == '_') || (e.KeyChar == '-') || (Char.IsLetterOrDigit(e.KeyChar)) || (Char.IsControl(e.KeyChar)) || (Char.IsWhiteSpace(e.KeyChar))))
			{
				e.Handled = true;
			}
		}
		
		/// <summary>
		/// A blank or single-space category disables the subcategory combo. The items are rebuilt
		/// in every case: a dictionary key gets its reserved list, and anything else, including the
		/// blank entry and user-added categories, gets the full list.
		/// </summary>
		private void uiDomainCategoryCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (string.IsNullOrEmpty(uiDomainCategoryCombo.Text) || uiDomainCategoryCombo.Text == " ")
			{
				uiDomainSubcategoryCombo.Enabled = false;
			}
			else
			{
				uiDomainSubcategoryCombo.Enabled = true;
			}

			if (_domainSubcategoryDictionary.ContainsKey(uiDomainCategoryCombo.Text))
			{
				// Library has this sub-category reserved, fill in with reserved items
				FillDomainSubcategoryItems(_domainSubcategoryDictionary[uiDomainCategoryCombo.Text]);
			}
			else
			{
				FillDomainSubcategoryItems(_shippedAllDomainSubcategoriesList);
			}
		}

		#region Component Designer generated code
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the component container, which owns uiImageList, only on explicit disposal.
			// A finalizer call skips the managed cleanup.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds the control tree and wires the Leave, ItemChecked, SizeChanged, LinkClicked and
		/// category SelectedIndexChanged handlers. All four combos use DropDownList style, so only
		/// listed items can be chosen, and the aging up-down is limited to 1 through 9999, starting
		/// at 1. It must run before any method that touches a control.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GalleryGalleryTasksPage));
			this.uiBackPanel = new System.Windows.Forms.Panel();
			this.uiRightPanel = new System.Windows.Forms.Panel();
			this.uiLowerRightGroupBox = new System.Windows.Forms.GroupBox();
			this.uiKeywordSelector = new GARRETRA.Tasks.ItrmGallery.KeywordSelector();
			this.uiManageListsLink = new System.Windows.Forms.LinkLabel();
			this.uiJobScheduleCombo = new System.Windows.Forms.ComboBox();
			this.uiDomainSubcategoryCombo = new System.Windows.Forms.ComboBox();
			this.uiDomainCategoryCombo = new System.Windows.Forms.ComboBox();
			this.uiJobScheduleLabel = new System.Windows.Forms.Label();
			this.uiDomainSubcategoryLabel = new System.Windows.Forms.Label();
			this.uiDomainCategoryLabel = new System.Windows.Forms.Label();
			this.uiUpperRightGroupBox = new System.Windows.Forms.GroupBox();
			this.uiGraphFormatCombo = new System.Windows.Forms.ComboBox();
			this.uiAgingPeriodDaysLabel = new System.Windows.Forms.Label();
			this.uiSpecifyAgingPeriodLabel = new System.Windows.Forms.Label();
			this.uiAgingUpDown = new System.Windows.Forms.NumericUpDown();
			this.uiGraphFormatLabel = new System.Windows.Forms.Label();
			this.uiTaskListLabel = new System.Windows.Forms.Label();
			this.uiVerticalSplitter = new System.Windows.Forms.Splitter();
			this.uiLeftPanel = new System.Windows.Forms.Panel();
			this.uiLeftGroupBox = new System.Windows.Forms.GroupBox();
			this.uiTaskListView = new System.Windows.Forms.ListView();
			this.taskColumnHeader = new System.Windows.Forms.ColumnHeader();
			this.uiTopPanel = new System.Windows.Forms.Panel();
			this.uiTitleLabel = new System.Windows.Forms.Label();
			this.uiImageList = new System.Windows.Forms.ImageList(this.components);
			this.uiBackPanel.SuspendLayout();
			this.uiRightPanel.SuspendLayout();
			this.uiLowerRightGroupBox.SuspendLayout();
			this.uiUpperRightGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.uiAgingUpDown)).BeginInit();
			this.uiLeftPanel.SuspendLayout();
			this.uiLeftGroupBox.SuspendLayout();
			this.uiTopPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// uiBackPanel
			// 
			this.uiBackPanel.Controls.Add(this.uiRightPanel);
			this.uiBackPanel.Controls.Add(this.uiVerticalSplitter);
			this.uiBackPanel.Controls.Add(this.uiLeftPanel);
			this.uiBackPanel.Controls.Add(this.uiTopPanel);
			resources.ApplyResources(this.uiBackPanel, "uiBackPanel");
			this.uiBackPanel.Name = "uiBackPanel";
			// 
			// uiRightPanel
			// 
			this.uiRightPanel.Controls.Add(this.uiLowerRightGroupBox);
			this.uiRightPanel.Controls.Add(this.uiUpperRightGroupBox);
			this.uiRightPanel.Controls.Add(this.uiTaskListLabel);
			resources.ApplyResources(this.uiRightPanel, "uiRightPanel");
			this.uiRightPanel.Name = "uiRightPanel";
			// 
			// uiLowerRightGroupBox
			// 
			this.uiLowerRightGroupBox.Controls.Add(this.uiKeywordSelector);
			this.uiLowerRightGroupBox.Controls.Add(this.uiManageListsLink);
			this.uiLowerRightGroupBox.Controls.Add(this.uiJobScheduleCombo);
			this.uiLowerRightGroupBox.Controls.Add(this.uiDomainSubcategoryCombo);
			this.uiLowerRightGroupBox.Controls.Add(this.uiDomainCategoryCombo);
			this.uiLowerRightGroupBox.Controls.Add(this.uiJobScheduleLabel);
			this.uiLowerRightGroupBox.Controls.Add(this.uiDomainSubcategoryLabel);
			this.uiLowerRightGroupBox.Controls.Add(this.uiDomainCategoryLabel);
			resources.ApplyResources(this.uiLowerRightGroupBox, "uiLowerRightGroupBox");
			this.uiLowerRightGroupBox.ForeColor = System.Drawing.Color.Blue;
			this.uiLowerRightGroupBox.Name = "uiLowerRightGroupBox";
			this.uiLowerRightGroupBox.TabStop = false;
			// 
			// uiKeywordSelector
			// 
			resources.ApplyResources(this.uiKeywordSelector, "uiKeywordSelector");
			this.uiKeywordSelector.ForeColor = System.Drawing.Color.Black;
			this.uiKeywordSelector.KeywordsAvailableList = ((System.Collections.Generic.List<string>)(resources.GetObject("uiKeywordSelector.KeywordsAvailableList")));
			this.uiKeywordSelector.KeywordsSelectedList = ((System.Collections.Generic.List<string>)(resources.GetObject("uiKeywordSelector.KeywordsSelectedList")));
			this.uiKeywordSelector.MinimumSize = new System.Drawing.Size(263, 128);
			this.uiKeywordSelector.Name = "uiKeywordSelector";
			// 
			// uiManageListsLink
			// 
			resources.ApplyResources(this.uiManageListsLink, "uiManageListsLink");
			this.uiManageListsLink.Name = "uiManageListsLink";
			this.uiManageListsLink.TabStop = true;
			this.uiManageListsLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.uiManageListsLink_LinkClicked);
			// 
			// uiJobScheduleCombo
			// 
			resources.ApplyResources(this.uiJobScheduleCombo, "uiJobScheduleCombo");
			this.uiJobScheduleCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.uiJobScheduleCombo.FormattingEnabled = true;
			this.uiJobScheduleCombo.Name = "uiJobScheduleCombo";
			// 
			// uiDomainSubcategoryCombo
			// 
			resources.ApplyResources(this.uiDomainSubcategoryCombo, "uiDomainSubcategoryCombo");
			this.uiDomainSubcategoryCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.uiDomainSubcategoryCombo.FormattingEnabled = true;
			this.uiDomainSubcategoryCombo.Name = "uiDomainSubcategoryCombo";
			// 
			// uiDomainCategoryCombo
			// 
			resources.ApplyResources(this.uiDomainCategoryCombo, "uiDomainCategoryCombo");
			this.uiDomainCategoryCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.uiDomainCategoryCombo.FormattingEnabled = true;
			this.uiDomainCategoryCombo.Name = "uiDomainCategoryCombo";
			this.uiDomainCategoryCombo.SelectedIndexChanged += new System.EventHandler(this.uiDomainCategoryCombo_SelectedIndexChanged);
			// 
			// uiJobScheduleLabel
			// 
			this.uiJobScheduleLabel.ForeColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.uiJobScheduleLabel, "uiJobScheduleLabel");
			this.uiJobScheduleLabel.Name = "uiJobScheduleLabel";
			// 
			// uiDomainSubcategoryLabel
			// 
			this.uiDomainSubcategoryLabel.ForeColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.uiDomainSubcategoryLabel, "uiDomainSubcategoryLabel");
			this.uiDomainSubcategoryLabel.Name = "uiDomainSubcategoryLabel";
			// 
			// uiDomainCategoryLabel
			// 
			this.uiDomainCategoryLabel.ForeColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.uiDomainCategoryLabel, "uiDomainCategoryLabel");
			this.uiDomainCategoryLabel.Name = "uiDomainCategoryLabel";
			// 
			// uiUpperRightGroupBox
			// 
			this.uiUpperRightGroupBox.Controls.Add(this.uiGraphFormatCombo);
			this.uiUpperRightGroupBox.Controls.Add(this.uiAgingPeriodDaysLabel);
			this.uiUpperRightGroupBox.Controls.Add(this.uiSpecifyAgingPeriodLabel);
			this.uiUpperRightGroupBox.Controls.Add(this.uiAgingUpDown);
			this.uiUpperRightGroupBox.Controls.Add(this.uiGraphFormatLabel);
			resources.ApplyResources(this.uiUpperRightGroupBox, "uiUpperRightGroupBox");
			this.uiUpperRightGroupBox.ForeColor = System.Drawing.Color.Blue;
			this.uiUpperRightGroupBox.Name = "uiUpperRightGroupBox";
			this.uiUpperRightGroupBox.TabStop = false;
			// 
			// uiGraphFormatCombo
			// 
			resources.ApplyResources(this.uiGraphFormatCombo, "uiGraphFormatCombo");
			this.uiGraphFormatCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.uiGraphFormatCombo.FormattingEnabled = true;
			this.uiGraphFormatCombo.Name = "uiGraphFormatCombo";
			// 
			// uiAgingPeriodDaysLabel
			// 
			resources.ApplyResources(this.uiAgingPeriodDaysLabel, "uiAgingPeriodDaysLabel");
			this.uiAgingPeriodDaysLabel.ForeColor = System.Drawing.Color.Black;
			this.uiAgingPeriodDaysLabel.Name = "uiAgingPeriodDaysLabel";
			// 
			// uiSpecifyAgingPeriodLabel
			// 
			this.uiSpecifyAgingPeriodLabel.ForeColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.uiSpecifyAgingPeriodLabel, "uiSpecifyAgingPeriodLabel");
			this.uiSpecifyAgingPeriodLabel.Name = "uiSpecifyAgingPeriodLabel";
			// 
			// uiAgingUpDown
			// 
			resources.ApplyResources(this.uiAgingUpDown, "uiAgingUpDown");
			this.uiAgingUpDown.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
			this.uiAgingUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.uiAgingUpDown.Name = "uiAgingUpDown";
			this.uiAgingUpDown.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// uiGraphFormatLabel
			// 
			this.uiGraphFormatLabel.ForeColor = System.Drawing.Color.Black;
			resources.ApplyResources(this.uiGraphFormatLabel, "uiGraphFormatLabel");
			this.uiGraphFormatLabel.Name = "uiGraphFormatLabel";
			// 
			// uiTaskListLabel
			// 
			resources.ApplyResources(this.uiTaskListLabel, "uiTaskListLabel");
			this.uiTaskListLabel.Name = "uiTaskListLabel";
			// 
			// uiVerticalSplitter
			// 
			this.uiVerticalSplitter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			resources.ApplyResources(this.uiVerticalSplitter, "uiVerticalSplitter");
			this.uiVerticalSplitter.Name = "uiVerticalSplitter";
			this.uiVerticalSplitter.TabStop = false;
			// 
			// uiLeftPanel
			// 
			this.uiLeftPanel.Controls.Add(this.uiLeftGroupBox);
			resources.ApplyResources(this.uiLeftPanel, "uiLeftPanel");
			this.uiLeftPanel.Name = "uiLeftPanel";
			// 
			// uiLeftGroupBox
			// 
			this.uiLeftGroupBox.Controls.Add(this.uiTaskListView);
			resources.ApplyResources(this.uiLeftGroupBox, "uiLeftGroupBox");
			this.uiLeftGroupBox.ForeColor = System.Drawing.Color.Blue;
			this.uiLeftGroupBox.Name = "uiLeftGroupBox";
			this.uiLeftGroupBox.TabStop = false;
			// 
			// uiTaskListView
			// 
			this.uiTaskListView.AutoArrange = false;
			this.uiTaskListView.CheckBoxes = true;
			this.uiTaskListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.taskColumnHeader});
			resources.ApplyResources(this.uiTaskListView, "uiTaskListView");
			this.uiTaskListView.FullRowSelect = true;
			this.uiTaskListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
			this.uiTaskListView.MultiSelect = false;
			this.uiTaskListView.Name = "uiTaskListView";
			this.uiTaskListView.UseCompatibleStateImageBehavior = false;
			this.uiTaskListView.View = System.Windows.Forms.View.Details;
			this.uiTaskListView.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.uiTaskListView_ItemChecked);
			this.uiTaskListView.SizeChanged += new System.EventHandler(this.uiTaskListView_SizeChanged);
			// 
			// taskColumnHeader
			// 
			resources.ApplyResources(this.taskColumnHeader, "taskColumnHeader");
			// 
			// uiTopPanel
			// 
			resources.ApplyResources(this.uiTopPanel, "uiTopPanel");
			this.uiTopPanel.Controls.Add(this.uiTitleLabel);
			this.uiTopPanel.Name = "uiTopPanel";
			// 
			// uiTitleLabel
			// 
			resources.ApplyResources(this.uiTitleLabel, "uiTitleLabel");
			this.uiTitleLabel.ForeColor = System.Drawing.Color.Blue;
			this.uiTitleLabel.Name = "uiTitleLabel";
			// 
			// uiImageList
			// 
			this.uiImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.uiImageList, "uiImageList");
			this.uiImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// GalleryGalleryTasksPage
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.uiBackPanel);
			this.Name = "GalleryGalleryTasksPage";
			this.Leave += new System.EventHandler(this.GalleryGalleryTasksPage_Leave);
			this.uiBackPanel.ResumeLayout(false);
			this.uiRightPanel.ResumeLayout(false);
			this.uiRightPanel.PerformLayout();
			this.uiLowerRightGroupBox.ResumeLayout(false);
			this.uiUpperRightGroupBox.ResumeLayout(false);
			this.uiUpperRightGroupBox.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.uiAgingUpDown)).EndInit();
			this.uiLeftPanel.ResumeLayout(false);
			this.uiLeftGroupBox.ResumeLayout(false);
			this.uiTopPanel.ResumeLayout(false);
			this.uiTopPanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
