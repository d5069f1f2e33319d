/*
 * Main configuration window that edits stored PLC connection definitions and, for administrators,
 * starts, stops or restarts matching Windows services. A controller built over a fixed XML file
 * under the common application-data folder does the file work. The window sends it EventType
 * requests through callEvent or processEvent, and the controller calls back into the IPlcView
 * methods (editSolution, editSolutions, getSolutions, openDefinition, editDefinitionPath) to show
 * results. The tree holds one node per solution or per PLC. Selecting a PLC node copies its
 * definition into the edit panel, and saving writes the edited copy back into the owning solution
 * and serializes it. The __changes flag tracks unsaved edits between selections.
 */
namespace OPCServerConfigurator
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using System.Management;
  using System.Reflection;
  using System.Security.Principal;
  using System.ServiceProcess;
  using System.Threading.Tasks;
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Input;
  using System.Windows.Media;
  using System.IO;
  using System.Timers;

  using RALROVO.Controls.Wpf;
  using RALROVO.SharkPLC.IDE.Views;

  using Microsoft.Win32;

  public partial class MainWindow : System.Windows.Window, IPlcView
  {
    /// <summary>
    /// Built and initialized in the constructor; every handler that needs it checks for null first.
    /// </summary>
    private IControler __controler = null;
    /// <summary>
    /// Passed to serialize on the first save attempt; when it is false, a failed save can still be
    /// forced after the user confirms.
    /// </summary>
    private bool __rewrite = false;
    /// <summary>
    /// Set by the text and password change handlers and cleared whenever the panel is refilled,
    /// cleared or saved; treeView_PreviewMouseDown reads it to ask before leaving unsaved edits.
    /// </summary>
    private bool __changes = false;

    public MainWindow()
    {
      this.InitializeComponent();
      __rewrite = false;
      __changes = false;

      // The definitions file sits in the machine-wide application data folder, so all users of the
      // machine share it.
      this.__controler = new ConnectionControler(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"Caldelio\OPC\opc.xml"));
      // Initialization failures are shown in the status bar instead of ending the constructor, so
      // the window still opens; the service menu below is built either way.
      try
      {
        this.__controler.initialize(this);
        // A WPF label reads a single underscore as an access-key marker, so each one is doubled to
        // show literally; for example "a_b" becomes "a__b" and displays as "a_b".
        this.masterPath.Content = ConnectionDataXml.MasterPath.Replace("_", "__"); // see: http://stackoverflow.com/questions/1900221/does-wpf-label-support-underline-and-other-text-decoration
        ConnectionDataXml.MasterPathChanged += this.ConnectionDataXml_MasterPathChanged;
      }
      catch (Exception e)
      {
        this.setStatusText(Properties.Resources.ErrInitControler, e.Message);
      }

      // Services are only listed for members of the Administrators role; for everyone else
      // AdminsTools stays empty and is collapsed at the end.
      WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
      if (principal.IsInRole(WindowsBuiltInRole.Administrator))
      {
        // The WMI query returns every installed service, and the loop keeps only those whose
        // executable name matches.
        ObjectQuery complexQuery = new ObjectQuery("SELECT * FROM Win32_Service");
        ManagementObjectSearcher complexQuerySearcher = new ManagementObjectSearcher(complexQuery);
        ManagementObjectCollection mObjects = complexQuerySearcher.Get();

        var main = new MenuItem();
        main.Header = Properties.Resources.MenuItemServices;
        foreach (ManagementObject mo in mObjects)
        {
          string svcName = mo["Name"] as string;
          string pathName = (mo["PathName"] as string) ?? string.Empty;
          // PathName can hold a quoted executable path; replacing the quotes with spaces and
          // trimming leaves a plain path, so a quoted path to a file ending in ".exe" yields its
          // name without the extension.
          string fileName = Path.GetFileNameWithoutExtension(pathName.Replace(@"""", " ").Trim());
          if (fileName.ToLower() == "uaplus.net4") // only UAPlus.Net4.exe will display
          {
            var mi = new MenuItem();
            var miStart = new MenuItem();
            var miStop = new MenuItem();
            var miRestart = new MenuItem();

            var svc = new ServiceController(svcName);
            if (svc != null)
            {
              // Start is offered only when the service is not running, and Stop and Restart only
              // when it is running.
              miStart.IsEnabled = svc.Status != ServiceControllerStatus.Running;
              miStop.IsEnabled = !miStart.IsEnabled;
              miRestart.IsEnabled = !miStart.IsEnabled;
            }

            // The submenu header is the service name, and workWithService later reads it back from
            // the clicked item's parent to know which service to control.
            mi.Header = svcName;
            miStart.Header = Properties.Resources.MenuItemServiceStart;
            miStop.Header = Properties.Resources.MenuItemServiceStop;
            miRestart.Header = Properties.Resources.MenuItemServiceRestart;

            miStart.Click += StartService_Click;
            miStop.Click += StopService_Click;
            miRestart.Click += RestartService_Click;

            mi.Items.Add(miStart);
            mi.Items.Add(miStop);
            mi.Items.Add(miRestart);

            main.Items.Add(mi);
          }
        }
        // The services submenu is added for every administrator, even with no matching service, so
        // AdminsTools is then visible.
        this.AdminsTools.Items.Add(main);
      }

      this.AdminsTools.Visibility = this.AdminsTools.Items.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
    }
    #region Menu
    //Configuration
    #region Items
    private void workWithService(MenuItem m, EventType type)
    {
      // Entry 0 names the action in error and success texts, and entry 1 is used in the progress
      // message.
      List<string> messages = new List<string>();
      switch (type)
      {
        case EventType.StartService:
          messages.Add(Properties.Resources.ServiceRunning_0);
          messages.Add(Properties.Resources.ServiceRunning_1);
          break;
        case EventType.StopService:
          messages.Add(Properties.Resources.ServiceStoping_0);
          messages.Add(Properties.Resources.ServiceStoping_1);
          break;
        case EventType.RestartService:
          messages.Add(Properties.Resources.ServiceRestarting_0);
          messages.Add(Properties.Resources.ServiceRestarting_1);
          break;
      }
      if (m == null)
      {
        this.setStatusText(string.Format(Properties.Resources.ErrServiceCommon, messages[0]), Properties.Resources.ErrRequestProcessing);
        return;
      }
      MenuItem mOwner = m.Parent as MenuItem;
      if (m == null)
      {
        this.setStatusText(string.Format(Properties.Resources.ErrServiceCommon, messages[0]), Properties.Resources.ErrMainRequestProcessing);
        return;
      }
      // The service name is the parent submenu's header, which the constructor set to the service
      // name.
      string name = mOwner.Header.ToString();
      // setStatusText hides the progress bar, so the status is set before the bar is shown below.
      this.setStatusText(string.Format(Properties.Resources.ServiceControlMain, name, messages[1]));

      // A System.Timers.Timer raises Elapsed on a pool thread, so TimerTick_Elapsed marshals to
      // the dispatcher. Starting at 100 and dropping 5 per second, the bar counts down while the
      // request runs.
      Timer timer = new Timer(1000); //Shows a waiting indicator
      timer.Elapsed += this.TimerTick_Elapsed;
      timer.Start();
      this.statusProgress.Visibility = Visibility.Visible;
      this.statusProgress.Value = 100;

      // The disabled window blocks further input until the background task re-enables it, and
      // Window_Closing refuses to close while it stays disabled.
      this.IsEnabled = false;
      // The service request runs off the UI thread so the window keeps painting while the
      // controller waits on the service.
      Task t = new Task(() =>
      {
        string status = string.Empty;
        string error = string.Empty;
        try
        {
          __controler.processEvent(type, new object[] { name });
          status = string.Format(Properties.Resources.ServiceProcessingSuccess, name, messages[0]);
          error = string.Empty;
        }
        catch (Exception ex)
        {
          status = string.Format(Properties.Resources.ErrServiceProcessing, name, messages[0]);
          error = ex.Message;
        }
        finally
        {
          // Everything in the finally block touches controls, so it runs through the dispatcher.
          // It always re-enables the window, and it sets the progress value to Minimum so the next
          // timer tick stops the timer.
          this.Dispatcher.Invoke(() =>
          {
            this.IsEnabled = true;
            this.setStatusText(status, error);
            statusProgress.Value = statusProgress.Minimum;
            // The status is read again after the request, and the Start, Stop and Restart items
            // under the same submenu are re-enabled by comparing their headers case-insensitively.
            ServiceController svc = new ServiceController(name);
            if (svc != null)
              for (int i = 0; i < mOwner.Items.Count; i++)
              {
                MenuItem mi = mOwner.Items[i] as MenuItem;
                if (mi != null)
                {
                  if (mi.Header.ToString().ToLower() == "start")
                    mi.IsEnabled = svc.Status != ServiceControllerStatus.Running;
                  else if (mi.Header.ToString().ToLower() == "stop")
                    mi.IsEnabled = svc.Status == ServiceControllerStatus.Running;
                  else if (mi.Header.ToString().ToLower() == "restart")
                    mi.IsEnabled = svc.Status == ServiceControllerStatus.Running;
                }
              }
          });
        }
      });
      t.Start();
    }
    /// <summary>
    /// Each tick lowers the progress bar by 5 until it reaches its minimum, and then stops the
    /// timer.
    /// </summary>
    private void TimerTick_Elapsed(object sender, ElapsedEventArgs e)
    {
      this.Dispatcher.Invoke(() =>
      {
        var t = sender as Timer;
        if (t != null && statusProgress.Value <= statusProgress.Minimum)
        {
          t.Stop();
        }
        else
        {
          statusProgress.Value -= 5;
        }
      });
    }
    /// <summary>
    /// The three click handlers differ only in the EventType they pass to workWithService.
    /// </summary>
    private void StartService_Click(object sender, RoutedEventArgs e)
    {
      if (null == __controler)
        return;
      this.workWithService(sender as MenuItem, EventType.StartService);
    }
    private void StopService_Click(object sender, RoutedEventArgs e)
    {
      if (null == __controler)
        return;
      this.workWithService(sender as MenuItem, EventType.StopService);
    }
    private void RestartService_Click(object sender, RoutedEventArgs e)
    {
      if (null == __controler)
        return;
      this.workWithService(sender as MenuItem, EventType.RestartService);
    }
    /// <summary>
    /// The controller can raise this event from another thread, so the label is updated through the
    /// dispatcher with the same underscore doubling as in the constructor.
    /// </summary>
    private void ConnectionDataXml_MasterPathChanged(object sender, EventArgs e)
    {
      this.Dispatcher.Invoke(() =>
      {
        this.masterPath.Content = ConnectionDataXml.MasterPath.Replace("_", "__"); // https://stackoverflow.com/questions/1900221/does-wpf-label-support-underline-and-other-text-decoration
      });
    }
    #endregion

    /// <summary>
    /// Shows a prompt 10 pixels offset from the window, pre-filled with the current path, and sends
    /// the entered path back to the controller only when the dialog returns true.
    /// </summary>
    public void editDefinitionPath(string path)
    {
      DlgPrompt dlg = new DlgPrompt();
      dlg.Left = this.Left + 10;
      dlg.Top = this.Top + 10;

      dlg.ResponseText = path;
      if (dlg.ShowDialog() == true)
      {
        this.callEvent(EventType.DefinitionsPath, new object[] { dlg.ResponseText }, Properties.Resources.ErrEditDefinitionFaile);
      }
    }
    /// <summary>
    /// Shows a single solution: its PLCs become top-level tree nodes, and the solution itself
    /// becomes the tree's DataContext, which getSelectedItem and updateTreeItems rely on.
    /// </summary>
    public void editSolution(IPlcData data)
    {
      this.treeView.Items.Clear();
      this.treeView.DataContext = data;

      this.clearEditPanel();
      this.Title = Properties.Resources.MainWindowTitle + " - " + data.Name;
      // All is used as a loop; the lambda returns true so every PLC is visited.
      data.Plcs.All(p => { this.treeView.Items.Add(this.createTreeSettingItem(p)); return true; });
      // Save is enabled only when at least one PLC node exists.
      buttonSave.IsEnabled = this.treeView.Items.Count > 0;
    }
    /// <summary>
    /// Shows several solutions: each gets an expanded parent node whose children are its PLCs, and
    /// the whole sequence becomes the tree's DataContext.
    /// </summary>
    public void editSolutions(IEnumerable<IPlcData> data)
    {
      this.treeView.Items.Clear();
      this.treeView.DataContext = data;

      this.clearEditPanel();
      this.Title = Properties.Resources.MainWindowTitle;
      data.All(d =>
      {
        TreeViewItem ti = new TreeViewItem();
        ti.Header = d.Name;
        ti.Selected += Ti_Parent_Selected;
        ti.DataContext = d;
        d.Plcs.All(p => { ti.Items.Add(this.createTreeSettingItem(p)); return true; });
        ti.IsExpanded = true;
        this.treeView.Items.Add(ti);
        return true;
      });
      buttonSave.IsEnabled = this.treeView.Items.Count > 0;
    }
    /// <summary>
    /// Lets the user pick solution files and sends the Open request only if the dialog returns true
    /// with at least one file selected.
    /// </summary>
    public void getSolutions(List<string> files, bool multiselect)
    {
      var dlg = new OpenSolution(files, multiselect);
      dlg.Left = this.Left + 10;
      dlg.Top = this.Top + 10;

      if (dlg.ShowDialog() == true && dlg.SelectedFiles.Count > 0)
        this.callEvent(EventType.Open, dlg.SelectedFiles.Cast<string>().ToArray(), Properties.Resources.ErrProjectLoading);
    }
    /// <summary>
    /// The given path becomes the initial directory only when it is not empty; the chosen file is
    /// sent to the controller as an Import request.
    /// </summary>
    public void openDefinition(string path)
    {
      var ofd = new Microsoft.Win32.OpenFileDialog();
      if (!string.IsNullOrEmpty(path))
        ofd.InitialDirectory = path;
      ofd.Filter = "OPC solution definition (*.xml)|*.xml";
      ofd.CheckFileExists = true;
      ofd.Multiselect = false;

      if (ofd.ShowDialog() == true)
        this.callEvent(EventType.Import, new object[] { ofd.FileName }, Properties.Resources.ErrDefinitionLoad);
    }

    /// <summary>
    /// Builds a PLC node whose DataContext holds the definition. For PlcName "A", UserName "u",
    /// IpAddress "h", Port 502, SSCPAddress 1, ProxyID "P" and HistoryID "H", the header reads "A -
    /// u@h:502 (1 - P [H])"; an empty ProxyID or HistoryID drops its part.
    /// </summary>
    private TreeViewItem createTreeSettingItem(PLCDefinition p)
    {
      TreeViewItem ti = new TreeViewItem();
      ti.Header = string.Format("{0} - {1}@{2}:{3} ({4}{5}{6})", p.PlcName, p.UserName, p.IpAddress, p.Port, p.SSCPAddress, string.IsNullOrEmpty(p.ProxyID) ? "" : " - " + p.ProxyID, string.IsNullOrEmpty(p.HistoryID) ? "" : " [" + p.HistoryID + "]");
      ti.Selected += this.Ti_Selected;
      ti.PreviewMouseDown += treeView_PreviewMouseDown;
      ti.DataContext = p;
      return ti;
    }
    /// <summary>
    /// Finds the solution that owns the selected PLC: the DataContext itself when one solution is
    /// shown, otherwise the DataContext of the selected node's parent. A selected top-level
    /// solution node has no TreeViewItem parent, so null is returned.
    /// </summary>
    private IPlcData getSelectedItem()
    {
      if (treeView.DataContext == null)
        return null;
      IPlcData data = treeView.DataContext as IPlcData;
      if (data != null)
        return data;
      else if (treeView.DataContext is IEnumerable<IPlcData>)
      {
        var parent = treeView.SelectedItem as TreeViewItem;
        parent = parent != null ? parent.Parent as TreeViewItem : null;
        return parent != null ? parent.DataContext as IPlcData : null;
      }
      else
        return null;
    }
    /// <summary>
    /// Refreshes the nodes after a save. With one solution, top-level node i is paired with
    /// data.Plcs[i], so the tree order must match the Plcs order.
    /// </summary>
    private void updateTreeItems(IPlcData data)
    {
      if (treeView.DataContext == null)
        return;
      IPlcData current = treeView.DataContext as IPlcData;
      if (current != null)
      {
        this.treeView.DataContext = data;

        for (int i = 0; i < this.treeView.Items.Count; i++)
        {
          TreeViewItem ti = this.treeView.Items[i] as TreeViewItem;
          if (ti != null)
          {
            PLCDefinition p = data.Plcs[i];
            ti.DataContext = p;
            ti.Header = string.Format("{0} - {1}@{2}:{3} ({4}{5}{6})", p.PlcName, p.UserName, p.IpAddress, p.Port, p.SSCPAddress, string.IsNullOrEmpty(p.ProxyID) ? "" : " - " + p.ProxyID, string.IsNullOrEmpty(p.HistoryID) ? "" : " [" + p.HistoryID + "]");
          }
        }
      }
      // With several solutions, the entry whose name matches is replaced at the same index in the
      // list, and its child nodes are paired with data.Plcs by index. This runs only when the
      // DataContext is a List<IPlcData>.
      List<IPlcData> datas = treeView.DataContext as List<IPlcData>;
      if (datas != null)
      {
        for (int i = 0; i < this.treeView.Items.Count; i++)
        {
          TreeViewItem ti = this.treeView.Items[i] as TreeViewItem;
          current = ti.DataContext as IPlcData;
          if (current != null && current.Name == data.Name)
          {
            datas.RemoveAt(i);
            datas.Insert(i, data);

            for (int j = 0; j < ti.Items.Count; j++)
            {
              TreeViewItem chti = ti.Items[j] as TreeViewItem;
              if (chti != null)
              {
                PLCDefinition p = data.Plcs[j];
                chti.DataContext = p;
                chti.Header = string.Format("{0} - {1}@{2}:{3} ({4}{5}{6})", p.PlcName, p.UserName, p.IpAddress, p.Port, p.SSCPAddress, string.IsNullOrEmpty(p.ProxyID) ? "" : " - " + p.ProxyID, string.IsNullOrEmpty(p.HistoryID) ? "" : " [" + p.HistoryID + "]");
              }
            }
          }
        }
        treeView.DataContext = datas;
      }
    }
    private void clearEditPanel()
    {
      this.resetValidation();
      this.plcName.Text = null;
      this.ipAddress.Text = null;
      this.ipPort.Text = null;
      this.userName.Text = null;
      this.userPassword.Text = null;
      this.sscpAddress.Text = null;
      this.id.Text = null;
      this.editPanel.DataContext = null;
      this.editPanel.IsEnabled = false;
      this.historyid.Text = null;

      var ti = (this.treeView.SelectedItem as TreeViewItem) ?? new TreeViewItem();
      ti.IsSelected = false;
      this.__changes = false;
    }
    /// <summary>
    /// The request is queued at Background priority, so it runs on the UI thread after pending
    /// input and rendering. Success clears the status text, and a failure shows err with the
    /// exception message as a tooltip.
    /// </summary>
    private void callEvent(EventType e, object[] p, string err)
    {
      if (null == __controler)
        return;

      this.Dispatcher.InvokeAsync(() =>
      {
        try
        {
          __controler.processEvent(e, p);
          setStatusText();
        }
        catch (Exception ex)
        {
          setStatusText(err, ex.Message);
        }
      }, System.Windows.Threading.DispatcherPriority.Background);
    }
    /// <summary>
    /// Selected is a routed event that bubbles from a selected child to its parent node, so the
    /// panel is cleared only when the solution node itself was selected, not one of its PLCs.
    /// </summary>
    private void Ti_Parent_Selected(object sender, RoutedEventArgs e)
    {
      var ti = sender as TreeViewItem;
      if (ti == null)
      {
        e.Handled = true;
        return;
      }

      if (!ti.Items.Cast<TreeViewItem>().Any(i => i.IsSelected))
        this.clearEditPanel();
    }
    /// <summary>
    /// PLCDefinition is a value type, so a node without one yields null and the panel is left
    /// unchanged.
    /// </summary>
    private void Ti_Selected(object sender, RoutedEventArgs e)
    {
      var ti = sender as TreeViewItem;
      if (ti == null)
      {
        e.Handled = true;
        return;
      }

      PLCDefinition? data = ti.DataContext as PLCDefinition?;
      if (data == null)
        return;

      this.bindProperties((PLCDefinition)data);
    }
    /// <summary>
    /// The panel shows copies of the definition's values. Filling the text boxes can raise the
    /// change handlers, so __changes is cleared as the last step.
    /// </summary>
    private void bindProperties(PLCDefinition d)
    {
      this.resetValidation();
      this.plcName.Text = d.PlcName;
      this.ipAddress.Text = d.IpAddress;
      this.ipPort.Text = d.Port.ToString();
      this.userName.Text = d.UserName;
      this.userPassword.Text = d.Password;
      this.sscpAddress.Text = d.SSCPAddress.ToString();
      this.id.Text = d.ProxyID;
      this.maxDataFlow.Text = d.MaxDataFlow.ToString();
      this.refreshTimeout.Text = d.RefreshTimeout.ToString();
      this.editPanel.DataContext = d;
      this.editPanel.IsEnabled = true;
      this.historyid.Text = d.HistoryID;
      this.__changes = false;
    }
    /// <summary>
    /// Returns the definition on the selected node, or null when nothing is selected or the node
    /// holds no PLC.
    /// </summary>
    private PLCDefinition? selectedItem()
    {
      var ti = (this.treeView.SelectedItem as TreeViewItem);
      if (ti == null)
        return null;
      return ti.DataContext as PLCDefinition?;
    }

    private bool checkIpAddress(string text, bool partial = false)
    {
      return true;
    }
    /// <summary>
    /// Accepts only one or more ASCII digits, so an empty string, a sign or spaces fail. It is used
    /// both for whole fields and for each typed or pasted chunk.
    /// </summary>
    private bool checkNumber(string text)
    {
      System.Text.RegularExpressions.Regex re = new System.Text.RegularExpressions.Regex(@"^[0-9]+$");
      return re.IsMatch(text);
    }

    private void MenuItemExit_Click(object sender, RoutedEventArgs e)
    {
      this.Close();
    }
    private void MenuItemOpen_Click(object sender, RoutedEventArgs e)
    {
      this.callEvent(EventType.Open, null, Properties.Resources.ErrDefinitionFilesLoad);
    }
    private void MenuItemImport_Click(object sender, RoutedEventArgs e)
    {
      this.callEvent(EventType.Import, null, Properties.Resources.ErrDefinitionLoad);
    }
    private void MenuItemUpdate_Click(object sender, RoutedEventArgs e)
    {
      this.callEvent(EventType.Update, null, Properties.Resources.ErrDefinitionFileUpgrade);
    }
    private void MenuItemDefChange_Click(object sender, RoutedEventArgs e)
    {
      this.callEvent(EventType.DefinitionsPath, null, Properties.Resources.ErrDefinitionDirUpgrade);
    }
    /// <summary>
    /// Discards edits by reloading the panel from the stored definition of the selected node, or
    /// clears the panel when no PLC is selected.
    /// </summary>
    private void ButtonStorno_Click(object sender, RoutedEventArgs e)
    {
      PLCDefinition? data = this.selectedItem();
      if (data != null)
        this.bindProperties((PLCDefinition)data);
      else
        this.clearEditPanel();

      this.__changes = false;
    }
    /// <summary>
    /// Saving has three steps: validate the panel, write its values into the owning solution under
    /// the selected PLC's old name, then serialize the solution. Any failure is caught and shown
    /// once in the status bar, and the tree and __changes are left as they were.
    /// </summary>
    private void ButtonSave_Click(object sender, RoutedEventArgs e)
    {
      // Validation runs only when a tree node is selected; otherwise the owning solution is
      // serialized without taking the panel's values.
      if (treeView.SelectedItem != null && !this.validateData())
        return;

      var current = this.getSelectedItem();
      Exception ex = null;
      try
      {
        if (current != null)
        {
          var data = (this.treeView.SelectedItem as TreeViewItem ?? new TreeViewItem()).DataContext as PLCDefinition?;
          if (data != null)
          {
            // A fresh definition is filled from the panel. The max data flow and refresh timeout
            // fields are not checked in validateData, so a parse failure there throws and is
            // reported by the outer catch.
            PLCDefinition d = new PLCDefinition();
            d.PlcName = this.plcName.Text;
            d.IpAddress = this.ipAddress.Text;
            d.Port = ushort.Parse(this.ipPort.Text);
            d.UserName = this.userName.Text;
            d.Password = this.userPassword.Text;
            d.SSCPAddress = byte.Parse(this.sscpAddress.Text);
            d.ProxyID = this.id.Text;
            d.MaxDataFlow = ushort.Parse(this.maxDataFlow.Text);
            d.RefreshTimeout = ushort.Parse(this.refreshTimeout.Text);
            d.HistoryID = this.historyid.Text;
            // The old PlcName selects the entry to replace, so renaming a PLC in the panel still
            // updates the right entry.
            current.setPlcVariable(((PLCDefinition)data).PlcName, d);
          }
          try
          {
            // The first attempt does not overwrite. If it fails, the user is asked and the second
            // attempt forces the rewrite. A No, or any exception from the second attempt, is
            // reported by the outer catch.
            current.serialize(__rewrite);
          }
          catch (Exception fail)
          {
            if (!__rewrite)
            {
              if (MessageBox.Show(string.Format(Properties.Resources.RewriteDefinition, current.Name), Properties.Resources.RewriteDefinitionCaption, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes)
                current.serialize(true);
              else
                throw fail;
            }
            else
              throw fail;
          }
        }
        else
          throw new Exception(Properties.Resources.ErrDataFile);
      }
      catch (Exception err)
      {
        ex = err;
      }

      // On failure, the tree keeps its old headers and __changes stays set, so the user is still
      // asked before leaving the node.
      if (ex != null)
      {
        setStatusText(Properties.Resources.ErrWriteDefinition, ex.Message);
        return;
      }
      this.updateTreeItems(current);
      this.__changes = false;
      setStatusText(Properties.Resources.WritingSuccess);
    }
    /// <summary>
    /// Marks every invalid field red instead of stopping at the first one. The port must be digits
    /// that fit a ushort (0–65535), so "70000" fails, and the SSCP address must fit a byte (0–255),
    /// so "300" fails.
    /// </summary>
    private bool validateData()
    {
      bool ok = true;
      resetValidation();
      if (string.IsNullOrEmpty(this.plcName.Text))
      {
        ok = false;
        this.plcName.Background = Brushes.Red;
      }
      if (string.IsNullOrEmpty(this.ipAddress.Text) || !this.checkIpAddress(this.ipAddress.Text))
      {
        ok = false;
        this.ipAddress.Background = Brushes.Red;
      }
      ushort port;
      if (string.IsNullOrEmpty(this.ipPort.Text) || !this.checkNumber(this.ipPort.Text) || !ushort.TryParse(this.ipPort.Text, out port))
      {
        ok = false;
        this.ipPort.Background = Brushes.Red;
      }
      if (string.IsNullOrEmpty(this.userName.Text))
      {
        ok = false;
        this.userName.Background = Brushes.Red;
      }
      byte sscpAddress;
      if (string.IsNullOrEmpty(this.sscpAddress.Text) || !checkNumber(this.sscpAddress.Text) || !byte.TryParse(this.sscpAddress.Text, out sscpAddress))
      {
        ok = false;
        this.sscpAddress.Background = Brushes.Red;
      }
      return ok;
    }
    /// <summary>
    /// Resets only the five fields that validateData can mark red.
    /// </summary>
    private void resetValidation()
    {
      this.plcName.Background = Brushes.White;
      this.ipAddress.Background = Brushes.White;
      this.ipPort.Background = Brushes.White;
      this.userName.Background = Brushes.White;
      this.sscpAddress.Background = Brushes.White;
    }

    /// <summary>
    /// Setting Handled to true drops the typed text, so rejected characters never reach the box.
    /// </summary>
    private void ipAddress_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      e.Handled = !this.checkIpAddress(e.Text, true);
    }
    private void number_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
      e.Handled = !this.checkNumber(e.Text);
    }
    /// <summary>
    /// Pasted text is accepted only as a string that passes the check; any other clipboard format
    /// cancels the paste.
    /// </summary>
    private void ipAddress_Pasting(object sender, DataObjectPastingEventArgs e)
    {
      if (e.DataObject.GetDataPresent(typeof(String)))
      {
        String text = (String)e.DataObject.GetData(typeof(String));
        if (this.checkIpAddress(text))
          return;
      }
      e.CancelCommand();
    }
    private void number_Pasting(object sender, DataObjectPastingEventArgs e)
    {
      if (e.DataObject.GetDataPresent(typeof(String)))
      {
        String text = (String)e.DataObject.GetData(typeof(String));
        if (this.checkNumber(text))
          return;
      }
      e.CancelCommand();
    }
    private void common_TextChanged(object sender, TextChangedEventArgs e)
    {
      this.__changes = true;
    }
    private void userPassword_PasswordChanged(object sender, RoutedEventArgs e)
    {
      this.__changes = true;
    }
    /// <summary>
    /// Attached to every PLC node. With unsaved edits, answering No cancels the click so the
    /// current node stays selected; answering Yes selects the clicked node directly, and its
    /// Selected handler refills the panel and clears __changes.
    /// </summary>
    private void treeView_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
      if (this.__changes)
      {
        if (MessageBox.Show(Properties.Resources.ConfirmChanges, Properties.Resources.ConfirmChangesCaption, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.No)
        {
          e.Handled = true;
          return;
        }
        var ti = sender as TreeViewItem;
        if (ti != null)
          ti.IsSelected = true;
      }
    }
    /// <summary>
    /// Every status update also hides the progress bar; with no arguments it clears both the text
    /// and the tooltip.
    /// </summary>
    private void setStatusText(string message = "", string tooltip = "")
    {
      this.statusText.Text = message;
      this.statusText.ToolTip = tooltip;
      this.statusProgress.Visibility = Visibility.Hidden;
    }
    /// <summary>
    /// The logo brush comes from a XAML resource dictionary in this assembly, and the colours come
    /// from application-wide resources.
    /// </summary>
    private void MenuItemAbout_Click(object sender, RoutedEventArgs e)
    {
      AboutDialogOptionalContent content = new AboutDialogOptionalContent();

      System.Windows.ResourceDictionary resource = new System.Windows.ResourceDictionary();
      resource.Source = new Uri("pack://application:,,,/OPCServerConfigurator;component/Resources/Images/AboutBoxLogo.xaml");
      System.Windows.Shapes.Shape logo = new System.Windows.Shapes.Rectangle();
      logo.Fill = resource["AboutBoxLogo"] as Brush;

      AboutBox about = new AboutBox();
      about.Background = Application.Current.Resources["rc_Background"] as Brush;
      about.Foreground = Application.Current.Resources["rc_Foreground"] as Brush;
      about.BottomStripBackground = Application.Current.Resources["rc_MenuBackground"] as Brush;
      about.ProductName = "OPC Server Configurator";
      about.Icon = Application.Current.MainWindow.Icon;
      about.LogoContent = logo;
      about.OptionalContent = content;
      about.AssemblyVersion = content.Version;
      about.ShowDialog();
    }
    /// <summary>
    /// Closing is refused while a service request keeps the window disabled. Otherwise an
    /// initialized controller is sent Exit, and any error from it is ignored so the window can
    /// still close.
    /// </summary>
    private void Window_Closing(object sender, CancelEventArgs e)
    {
      e.Cancel = !this.IsEnabled;
      try
      {
        if (!e.Cancel && this.__controler != null && this.__controler.IsInitialized)
          this.__controler.processEvent(EventType.Exit, null);
      }
      catch { }
    }
    #endregion
  }
}
