/*
 * Builds the right-click context menus for the device tree and runs the commands raised by those
 * menus and by the schedule controls. On each right-click, MouseRightButtonDownOnTreeViewItem
 * builds a new menu for either a channel or a device. It binds headers, check marks, enabled state
 * and visibility to that channel or device, or to the logged-in user's permission flags, and then
 * attaches the menu to the clicked StackPanel. Each menu item carries a List<object> command
 * parameter, and the command methods below read the channel or device back from it by position.
 * Channel updates, playback changes and schedule runs are handed to BackgroundWorker handlers.
 * RunSurveillanceSchedule and StopRunSurveillanceSchedule coordinate through the shared
 * RunningSurveillanceSchedule, NextRunningSurveillanceSchedule and
 * IsCancelRunningSurveillanceSchedule properties.
 */
using System;
using System.Collections.Generic;

using System.ComponentModel;
using SurveillanceSystem.Controls;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.IO;

using System.Xml.Serialization;

using SurveillanceSystem.ViewModels;
using SurveillanceSystem.Models;
using SurveillanceSystem.Types;
using SurveillanceSystem.Converter;
using SurveillanceSystem.Helper;
using SurveillanceSystem.Views;

namespace SurveillanceSystem.ViewModels
{
    /// <summary>
    /// 这是主窗体的ViewModel类。
    /// 此类作用:
    /// 1.用于UI的数据绑定
    /// 2.用于为UI事件处理程序提供服务
    /// </summary>
    public partial class MainViewModel : ViewModelBase
    {
        #region"命令执行方法"
        //【方法】设备树视图项按下鼠标右键
        private void MouseRightButtonDownOnTreeViewItem(List<object> parameters)
        {

            // parameters[0] is cast with "as" to both Channel and Device, and the cast that
            // succeeds decides which branch builds the menu. If it is neither type, both branches
            // are skipped and an empty menu is still assigned at the end. The StackPanel at index
            // 2 is the element whose ContextMenu property receives the finished menu once the
            // branch completes.
            Channel channel = parameters[0] as Channel;
            Device device = parameters[0] as Device;
            StackPanel element = parameters[2] as StackPanel;

            // A new ContextMenu is built on every right-click, so any value read directly rather
            // than bound, such as the Login/Logout header or the device-config permission,
            // reflects the state at the moment of the click. FindResource throws if a style or
            // string key is missing from the application resources.
            var iconContextMenu = new ContextMenu();
            iconContextMenu.Style = (Style)App.Current.FindResource("ContextMenuStyle");


            if (channel != null)
            {
                // The header is bound to channel.IsPlaying through a converter, so one item shows
                // either the play or the stop text. The same
                // PlayOrStopPlayChannelTreeViewItemCommand handles both directions by testing
                // IsPlaying again when it runs.
                var playOrStopMenuItem = new MenuItem();
                playOrStopMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                Binding playMenuItemHeaderBinding = new Binding();
                playMenuItemHeaderBinding.Source = channel;
                playMenuItemHeaderBinding.Path = new PropertyPath("IsPlaying");
                playMenuItemHeaderBinding.Converter = new ChannelIsPlayingToContextMenuHeaderConverter();
                playOrStopMenuItem.SetBinding(MenuItem.HeaderProperty, playMenuItemHeaderBinding);
                playOrStopMenuItem.Command = this.PlayOrStopPlayChannelTreeViewItemCommand;
                // This one-element list holding the channel is shared as CommandParameter by every
                // channel item except the linkage-strategy item. That works because each handler
                // reads the channel from parameters[0].
                var playCommandParameter = new List<object>();
                playCommandParameter.Add(channel);
                playOrStopMenuItem.CommandParameter = playCommandParameter;

                iconContextMenu.Items.Add(playOrStopMenuItem);
                iconContextMenu.Items.Add(new Separator());

                //开启默认码流子菜单
                var defaultStreamSubMenuItem = new MenuItem();
                // The default-stream submenu holds three checkable items, one per CodeStreamType
                // value. Exactly one of them appears checked because all three read the same
                // channel.CodeStreamType.
                defaultStreamSubMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                defaultStreamSubMenuItem.Header = (string)Application.Current.FindResource("String_DefaultStream");

                var setChannelDefaultCodeStreamToMainMenuItem = new MenuItem();
                setChannelDefaultCodeStreamToMainMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                setChannelDefaultCodeStreamToMainMenuItem.Header = (string)Application.Current.FindResource("String_MainStream");
                setChannelDefaultCodeStreamToMainMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                setChannelDefaultCodeStreamToMainMenuItem.IsCheckable = true;
                // IsChecked is bound OneWay from channel.CodeStreamType, and the converter
                // compares it with the item's own enum value passed as ConverterParameter.
                // Example: when CodeStreamType is SecondaryCIF, the CIF item is checked and the
                // Main and QCIF items are not.
                Binding mainConvertBinding = new Binding();
                mainConvertBinding.Mode = BindingMode.OneWay;
                mainConvertBinding.Source = channel;
                mainConvertBinding.Path = new PropertyPath("CodeStreamType");
                mainConvertBinding.Converter = new CodeStreamTypeToIsCheckedConverter();
                mainConvertBinding.ConverterParameter = CodeStreamType.Main;
                setChannelDefaultCodeStreamToMainMenuItem.SetBinding(MenuItem.IsCheckedProperty, mainConvertBinding);
                // IsEnabled is bound to the item's own IsChecked through an inverting converter,
                // so the stream already in use cannot be chosen again. Example: with Main current,
                // Main is disabled, while CIF and QCIF stay clickable and invoke their commands.
                Binding mainConvertBinding2 = new Binding();
                mainConvertBinding2.RelativeSource = new RelativeSource(RelativeSourceMode.Self);
                mainConvertBinding2.Path = new PropertyPath("IsChecked");
                mainConvertBinding2.Converter = new InverseBooleanConverter();
                setChannelDefaultCodeStreamToMainMenuItem.SetBinding(MenuItem.IsEnabledProperty, mainConvertBinding2);
                setChannelDefaultCodeStreamToMainMenuItem.Command = this.SetChannelDefaultCodeStreamToMainCommand;
                setChannelDefaultCodeStreamToMainMenuItem.CommandParameter = playCommandParameter;
                defaultStreamSubMenuItem.Items.Add(setChannelDefaultCodeStreamToMainMenuItem);

                // Same two-binding pattern as the main-stream item, with SecondaryCIF as the
                // converter parameter and SetChannelDefaultCodeStreamToSecondaryCIFCommand as the
                // action.
                var setChannelDefaultCodeStreamToSecondaryCIFMenuItem = new MenuItem();
                setChannelDefaultCodeStreamToSecondaryCIFMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                setChannelDefaultCodeStreamToSecondaryCIFMenuItem.Header = (string)Application.Current.FindResource("String_SecondStreamCIF");
                setChannelDefaultCodeStreamToSecondaryCIFMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                setChannelDefaultCodeStreamToSecondaryCIFMenuItem.IsCheckable = true;
                Binding SecondaryCIFConvertBinding = new Binding();
                SecondaryCIFConvertBinding.Mode = BindingMode.OneWay;
                SecondaryCIFConvertBinding.Source = channel;
                SecondaryCIFConvertBinding.Path = new PropertyPath("CodeStreamType");
                SecondaryCIFConvertBinding.Converter = new CodeStreamTypeToIsCheckedConverter();
                SecondaryCIFConvertBinding.ConverterParameter = CodeStreamType.SecondaryCIF;
                setChannelDefaultCodeStreamToSecondaryCIFMenuItem.SetBinding(MenuItem.IsCheckedProperty, SecondaryCIFConvertBinding);
                Binding SecondaryCIFConvertBinding2 = new Binding();
                SecondaryCIFConvertBinding2.RelativeSource = new RelativeSource(RelativeSourceMode.Self);
                SecondaryCIFConvertBinding2.Path = new PropertyPath("IsChecked");
                SecondaryCIFConvertBinding2.Converter = new InverseBooleanConverter();
                setChannelDefaultCodeStreamToSecondaryCIFMenuItem.SetBinding(MenuItem.IsEnabledProperty, SecondaryCIFConvertBinding2);
                setChannelDefaultCodeStreamToSecondaryCIFMenuItem.Command = this.SetChannelDefaultCodeStreamToSecondaryCIFCommand;
                setChannelDefaultCodeStreamToSecondaryCIFMenuItem.CommandParameter = playCommandParameter;
                defaultStreamSubMenuItem.Items.Add(setChannelDefaultCodeStreamToSecondaryCIFMenuItem);

                // Same two-binding pattern again, with SecondaryQCIF as the converter parameter
                // and SetChannelDefaultCodeStreamToSecondaryQCIFCommand as the action.
                var setChannelDefaultCodeStreamToSecondaryQCIFMenuItem = new MenuItem();
                setChannelDefaultCodeStreamToSecondaryQCIFMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                setChannelDefaultCodeStreamToSecondaryQCIFMenuItem.Header = (string)Application.Current.FindResource("String_SecondStreamQCIF");
                setChannelDefaultCodeStreamToSecondaryQCIFMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                setChannelDefaultCodeStreamToSecondaryQCIFMenuItem.IsCheckable = true;
                Binding SecondaryQCIFConvertBinding = new Binding();
                SecondaryQCIFConvertBinding.Mode = BindingMode.OneWay;
                SecondaryQCIFConvertBinding.Source = channel;
                SecondaryQCIFConvertBinding.Path = new PropertyPath("CodeStreamType");
                SecondaryQCIFConvertBinding.Converter = new CodeStreamTypeToIsCheckedConverter();
                SecondaryQCIFConvertBinding.ConverterParameter = CodeStreamType.SecondaryQCIF;
                setChannelDefaultCodeStreamToSecondaryQCIFMenuItem.SetBinding(MenuItem.IsCheckedProperty, SecondaryQCIFConvertBinding);
                Binding SecondaryQCIFConvertBinding2 = new Binding();
                SecondaryQCIFConvertBinding2.RelativeSource = new RelativeSource(RelativeSourceMode.Self);
                SecondaryQCIFConvertBinding2.Path = new PropertyPath("IsChecked");
                SecondaryQCIFConvertBinding2.Converter = new InverseBooleanConverter();
                setChannelDefaultCodeStreamToSecondaryQCIFMenuItem.SetBinding(MenuItem.IsEnabledProperty, SecondaryQCIFConvertBinding2);
                setChannelDefaultCodeStreamToSecondaryQCIFMenuItem.Command = this.SetChannelDefaultCodeStreamToSecondaryQCIFCommand;
                setChannelDefaultCodeStreamToSecondaryQCIFMenuItem.CommandParameter = playCommandParameter;                
                defaultStreamSubMenuItem.Items.Add(setChannelDefaultCodeStreamToSecondaryQCIFMenuItem);

                iconContextMenu.Items.Add(defaultStreamSubMenuItem);
                iconContextMenu.Items.Add(new Separator());

                //修改通道名称按钮
                var modifyChannelNameMenuItem = new MenuItem();
                modifyChannelNameMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                modifyChannelNameMenuItem.Header = (string)Application.Current.FindResource("String_ModifyChannelName");
                // ModifyChannelNameCommand opens a modal rename dialog for parameters[0] through
                // ModifyChannelName below.
                modifyChannelNameMenuItem.Command = this.ModifyChannelNameCommand;
                modifyChannelNameMenuItem.CommandParameter = playCommandParameter;
                iconContextMenu.Items.Add(modifyChannelNameMenuItem);
                iconContextMenu.Items.Add(new Separator());

                //回放按钮
                var videoPlaybackMenuItem = new MenuItem();
                videoPlaybackMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                videoPlaybackMenuItem.Header = (string)Application.Current.FindResource("String_VideoPlayback");
                // OpenVideoManagerWindowCommand receives the same one-element channel list as the
                // other channel items.
                videoPlaybackMenuItem.Command = this.OpenVideoManagerWindowCommand;
                videoPlaybackMenuItem.CommandParameter = playCommandParameter;
                iconContextMenu.Items.Add(videoPlaybackMenuItem);
                //回放配置按钮
                var videoPlaybackConfigMenuItem = new MenuItem();
                videoPlaybackConfigMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                videoPlaybackConfigMenuItem.Header = (string)Application.Current.FindResource("String_VideoProgramConfig");
                videoPlaybackConfigMenuItem.Command = this.OpenVideoProgramConfigWindowCommand;
                // Visibility follows LoginUser.Popedom.RecordVideoConfig, reached by a path from
                // this view model. The converter is named with its full namespace because
                // System.Windows.Controls, which is also imported, has its own
                // BooleanToVisibilityConverter, and the short name would be ambiguous.
                Binding videoPlaybackConfigMenuItemVisibilityBinding = new Binding();
                videoPlaybackConfigMenuItemVisibilityBinding.Source = this;
                videoPlaybackConfigMenuItemVisibilityBinding.Path = new PropertyPath("LoginUser.Popedom.RecordVideoConfig");
                videoPlaybackConfigMenuItemVisibilityBinding.Converter = new SurveillanceSystem.Converter.BooleanToVisibilityConverter();
                videoPlaybackConfigMenuItem.SetBinding(MenuItem.VisibilityProperty, videoPlaybackConfigMenuItemVisibilityBinding);
                var videoPlaybackConfigSeparatorMenuItem = new Separator();
                // The separator reuses the same Binding object, so it shows or hides together with
                // the config item. It is added before the item so that, when visible, it divides
                // the item from the playback entry.
                videoPlaybackConfigSeparatorMenuItem.SetBinding(MenuItem.VisibilityProperty, videoPlaybackConfigMenuItemVisibilityBinding);
                iconContextMenu.Items.Add(videoPlaybackConfigSeparatorMenuItem);
                iconContextMenu.Items.Add(videoPlaybackConfigMenuItem);


                //报警/智能分析子菜单
                var alarmConfigMenuItem = new MenuItem();
                alarmConfigMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                alarmConfigMenuItem.Header = (string)Application.Current.FindResource("String_AlarmConfig");
                Binding alarmConfigMenuItemVisibilityBinding = new Binding();
                alarmConfigMenuItemVisibilityBinding.Source = this;
                // The whole alarm submenu, including its three arming toggles and the
                // linkage-strategy item, shows or hides according to
                // LoginUser.Popedom.AlarmConfig.
                alarmConfigMenuItemVisibilityBinding.Path = new PropertyPath("LoginUser.Popedom.AlarmConfig");
                alarmConfigMenuItemVisibilityBinding.Converter = new SurveillanceSystem.Converter.BooleanToVisibilityConverter();
                alarmConfigMenuItem.SetBinding(MenuItem.VisibilityProperty, alarmConfigMenuItemVisibilityBinding);

                //启动动态检测子菜单
                var dynamicDetectedAlarmConfigMenuItem = new MenuItem();
                dynamicDetectedAlarmConfigMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                dynamicDetectedAlarmConfigMenuItem.Header = (string)Application.Current.FindResource("String_DynamicDetection");
                dynamicDetectedAlarmConfigMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                dynamicDetectedAlarmConfigMenuItem.IsCheckable = true;
                // The arming items bind IsChecked to a channel flag but, unlike the stream items,
                // have no IsEnabled binding. They stay clickable whether checked or not, and the
                // command is raised on every click.
                Binding dynamicDetectedAlarmConfigMenuIsCheckedBinding = new Binding();
                dynamicDetectedAlarmConfigMenuIsCheckedBinding.Source = channel;
                dynamicDetectedAlarmConfigMenuIsCheckedBinding.Path = new PropertyPath("IsDynamicDetectionArming");
                dynamicDetectedAlarmConfigMenuItem.SetBinding(MenuItem.IsCheckedProperty, dynamicDetectedAlarmConfigMenuIsCheckedBinding);
                dynamicDetectedAlarmConfigMenuItem.Command = this.EnableChannelDynamicDetectionArmingCommand;
                dynamicDetectedAlarmConfigMenuItem.CommandParameter = playCommandParameter;
                alarmConfigMenuItem.Items.Add(dynamicDetectedAlarmConfigMenuItem);

                //启动视频丢失子菜单
                var videoLossAlarmConfigMenuItem = new MenuItem();
                videoLossAlarmConfigMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                videoLossAlarmConfigMenuItem.Header = (string)Application.Current.FindResource("String_VideoLoss");
                videoLossAlarmConfigMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                videoLossAlarmConfigMenuItem.IsCheckable = true;
                Binding videoLossAlarmConfigMenuItemIsCheckedBinding = new Binding();
                videoLossAlarmConfigMenuItemIsCheckedBinding.Source = channel;
                // Same pattern as dynamic detection, bound to IsVideoLossArming and wired to
                // EnableChannelVideoLossArmingCommand.
                videoLossAlarmConfigMenuItemIsCheckedBinding.Path = new PropertyPath("IsVideoLossArming");
                videoLossAlarmConfigMenuItem.SetBinding(MenuItem.IsCheckedProperty, videoLossAlarmConfigMenuItemIsCheckedBinding);
                videoLossAlarmConfigMenuItem.Command = this.EnableChannelVideoLossArmingCommand;
                videoLossAlarmConfigMenuItem.CommandParameter = playCommandParameter;
                alarmConfigMenuItem.Items.Add(videoLossAlarmConfigMenuItem);

                //启动视频遮挡子菜单
                var videoShadingAlarmConfigMenuItem = new MenuItem();
                videoShadingAlarmConfigMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                videoShadingAlarmConfigMenuItem.Header = (string)Application.Current.FindResource("String_VideoShading");
                videoShadingAlarmConfigMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                videoShadingAlarmConfigMenuItem.IsCheckable = true;
                Binding videoShadingAlarmConfigMenuItemIsCheckedBinding = new Binding();
                videoShadingAlarmConfigMenuItemIsCheckedBinding.Source = channel;
                // Same pattern again, bound to IsVideoShadingArming and wired to
                // EnableChannelVideoShadingArmingCommand.
                videoShadingAlarmConfigMenuItemIsCheckedBinding.Path = new PropertyPath("IsVideoShadingArming");
                videoShadingAlarmConfigMenuItem.SetBinding(MenuItem.IsCheckedProperty, videoShadingAlarmConfigMenuItemIsCheckedBinding);
                videoShadingAlarmConfigMenuItem.Command = this.EnableChannelVideoShadingArmingCommand;
                videoShadingAlarmConfigMenuItem.CommandParameter = playCommandParameter;
                alarmConfigMenuItem.Items.Add(videoShadingAlarmConfigMenuItem);

                //联动策略子菜单
                var linkageStrategyMenuItem = new MenuItem();
                linkageStrategyMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                linkageStrategyMenuItem.Header = (string)Application.Current.FindResource("String_LinkageStrategy");
                linkageStrategyMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                linkageStrategyMenuItem.Command = this.OpenAlarmConfigWindowCommand;
                // This parameter has a different shape from the other channel items: the integer 2
                // is at index 0 and the channel at index 1. The handler for
                // OpenAlarmConfigWindowCommand must therefore read the channel from the second
                // position.
                var param = new List<object>();
                param.Add((int)2);
                param.Add(channel);
                linkageStrategyMenuItem.CommandParameter = param;
                alarmConfigMenuItem.Items.Add(linkageStrategyMenuItem);

                var alarmConfigSeparatorMenuItem = new Separator();
                // The separator shares the alarm-config visibility binding, so both it and the
                // submenu disappear together when the permission is off.
                alarmConfigSeparatorMenuItem.SetBinding(MenuItem.VisibilityProperty, alarmConfigMenuItemVisibilityBinding);
                iconContextMenu.Items.Add(alarmConfigSeparatorMenuItem);
                iconContextMenu.Items.Add(alarmConfigMenuItem);
            }
            else if (device != null)
            {
                //如果是简洁的使用模式，使用dns登录
                if ((bool)AppConfigHelper.GetValue("SetSimplyOperateMode", typeof(bool)))
                {
                    // In simple operate mode, read from app config as a bool, the device's DNS
                    // login name and password are copied into LoginUser as soon as the device is
                    // right-clicked. This happens before any menu item is chosen, so a following
                    // login command uses this device's DNS credentials.
                    this.LoginUser.DnsLoginName = device.SetLoginDNS;
                    this.LoginUser.DnsLoginPassword = device.DNSPassword;
                }

                //断开设备菜单按钮
                var disconnectMenuItem = new MenuItem();
                disconnectMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                // The header is picked once from IsConnected rather than bound. It matches the
                // connection state at the click and is refreshed only when the menu is rebuilt.
                // The same command handles both connecting and disconnecting.
                if (device.IsConnected == false)
                {
                    disconnectMenuItem.Header = (string)Application.Current.FindResource("String_Login");
                }
                else
                {
                    disconnectMenuItem.Header = (string)Application.Current.FindResource("String_Logout");
                }
                disconnectMenuItem.Command = this.ConnectOrDisconnectDeviceTreeViewItemCommand;
                var disconnectMenuItemParameter = new List<object>();
                disconnectMenuItemParameter.Add(device);
                disconnectMenuItem.CommandParameter = disconnectMenuItemParameter;
                iconContextMenu.Items.Add(disconnectMenuItem);

                var disconnectSeparator = new Separator();
                // This Binding on device.IsConnected is reused for this separator, the talkback
                // item, the talkback separator and the Advanced submenu. All of them show or hide
                // together with the device's connection state.
                Binding disconnectSeparatorVisibilityBinding = new Binding();
                disconnectSeparatorVisibilityBinding.Source = device;
                disconnectSeparatorVisibilityBinding.Path = new PropertyPath("IsConnected");
                disconnectSeparatorVisibilityBinding.Converter = new SurveillanceSystem.Converter.BooleanToVisibilityConverter();
                disconnectSeparator.SetBinding(MenuItem.VisibilityProperty, disconnectSeparatorVisibilityBinding);
                iconContextMenu.Items.Add(disconnectSeparator);        

                //如果是简洁的使用模式，登录方式是DNS,菜单菜单可以用来删除设备
                if ((bool)AppConfigHelper.GetValue("SetSimplyOperateMode", typeof(bool)))
                {
                    // The delete item is added only when the simple-operate-mode setting, read
                    // from config a second time here, is true. Its separator is always visible
                    // once added.
                    var deleteDeviceMenuItem = new MenuItem();
                    deleteDeviceMenuItem.Header = (string)Application.Current.FindResource("String_DeleteDevice");
                    deleteDeviceMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                    deleteDeviceMenuItem.Command = this.DeleteDeviceItemByMenuCommand;
                    var deleteDeviceMenuItemParameter = new List<object>();
                    deleteDeviceMenuItemParameter.Add(device);
                    deleteDeviceMenuItem.CommandParameter = deleteDeviceMenuItemParameter;
                    iconContextMenu.Items.Add(deleteDeviceMenuItem);

                    var deleteDeviceSeparator = new Separator();
                    iconContextMenu.Items.Add(deleteDeviceSeparator);
                }
                //对讲菜单
                MenuItem talkbackMenuItem = new MenuItem();
                talkbackMenuItem.Header = (string)Application.Current.FindResource("String_Talkback");
                talkbackMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                // Talkback is checkable, but its check mark comes OneWay from device.IsTalkback
                // (binding set below). The displayed state therefore follows the device model, and
                // TalkbackCommand is what acts on the click.
                talkbackMenuItem.IsCheckable = true;
                talkbackMenuItem.SetBinding(MenuItem.VisibilityProperty, disconnectSeparatorVisibilityBinding);
                talkbackMenuItem.Command = this.TalkbackCommand;
                Binding binding = new Binding();
                binding.Mode = BindingMode.OneWay;
                binding.Source = device;
                binding.Path = new PropertyPath("IsTalkback");
                talkbackMenuItem.SetBinding(MenuItem.IsCheckedProperty, binding);
                var talkParameter = new List<object>();
                talkParameter.Add(device);
                talkbackMenuItem.CommandParameter = talkParameter;
                iconContextMenu.Items.Add(talkbackMenuItem);

                var talkbackSeparator = new Separator();
                talkbackSeparator.SetBinding(MenuItem.VisibilityProperty, disconnectSeparatorVisibilityBinding);
                iconContextMenu.Items.Add(talkbackSeparator);

                // The Advanced submenu groups timing, restart and device configuration. It uses
                // the connection binding, so it shows or hides together with the connection state.
                var advancedMenuItem = new MenuItem();
                advancedMenuItem.Header = (string)Application.Current.FindResource("String_Advanced");
                advancedMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                advancedMenuItem.SetBinding(MenuItem.VisibilityProperty, disconnectSeparatorVisibilityBinding);

                var timingDeviceMenuItem = new MenuItem();
                timingDeviceMenuItem.Header = (string)Application.Current.FindResource("String_TimingDevice");
                timingDeviceMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                // Each advanced item gets its own one-element list holding the device, read by its
                // handler as parameters[0].
                timingDeviceMenuItem.Command = this.TimingDeviceCommand;
                var timingDeviceMenuItemParameter = new List<object>();
                timingDeviceMenuItemParameter.Add(device);
                timingDeviceMenuItem.CommandParameter = timingDeviceMenuItemParameter;
                

                var restartMenuItem = new MenuItem();
                restartMenuItem.Header = (string)Application.Current.FindResource("String_Restart");
                restartMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                restartMenuItem.Command = this.RestartDeviceCommand;
                var restartMenuItemParameter = new List<object>();
                restartMenuItemParameter.Add(device);
                restartMenuItem.CommandParameter = restartMenuItemParameter;

                var deviceConfigMenuItem = new MenuItem();
                deviceConfigMenuItem.Header = (string)Application.Current.FindResource("String_DeviceConfig");
                deviceConfigMenuItem.Style = (Style)App.Current.FindResource("MenuItemStyle");
                deviceConfigMenuItem.Command = this.ConfigDeviceCommand;
                var deviceConfigMenuItemParameter = new List<object>();
                deviceConfigMenuItemParameter.Add(device);
                deviceConfigMenuItem.CommandParameter = deviceConfigMenuItemParameter;

                //权限控制
                if (LoginUser.Popedom.DeviceConfig)
                {
                    // The DeviceConfig permission is read once while building, not bound. Without
                    // the permission, the item is still shown but disabled, unlike the
                    // playback-config and alarm items, which are hidden by their bindings.
                    deviceConfigMenuItem.IsEnabled = true;
                }
                else
                {
                    deviceConfigMenuItem.IsEnabled = false;
                }
                // Items are added in display order: timing, restart, then device configuration.
                advancedMenuItem.Items.Add(timingDeviceMenuItem);
                advancedMenuItem.Items.Add(restartMenuItem);
                advancedMenuItem.Items.Add(deviceConfigMenuItem);
                iconContextMenu.Items.Add(advancedMenuItem);
            }
            //Context Menu上下文菜单完成
            element.ContextMenu = iconContextMenu;
        }
        //【方法】设置通道默认码流为主码流
        private void SetChannelDefaultCodeStreamToMain(List<object> parameters)
        {
            // CodeStreamType is set on the calling thread first, so the bound check marks in any
            // open menu update at once. The channel is then passed as the worker argument to
            // UpdateChannelBackgroundWorker_DoWork. No RunWorkerCompleted handler is attached
            // here.
            Channel channel = parameters[0] as Channel;
            channel.CodeStreamType = CodeStreamType.Main;

            //调用线程修改通道
            BackgroundWorker updateChannelBackgroundWorker = new BackgroundWorker();
            updateChannelBackgroundWorker.DoWork += new DoWorkEventHandler(UpdateChannelBackgroundWorker_DoWork);
            updateChannelBackgroundWorker.RunWorkerAsync(channel);

        }
        //【方法】设置通道默认码流为辅码流CIF
        private void SetChannelDefaultCodeStreamToSecondaryCIF(List<object> parameters)
        {
            // Same sequence as the main-stream method, writing SecondaryCIF before starting the
            // shared update worker.
            Channel channel = parameters[0] as Channel;
            channel.CodeStreamType = CodeStreamType.SecondaryCIF;

            //调用线程修改通道
            BackgroundWorker updateChannelBackgroundWorker = new BackgroundWorker();
            updateChannelBackgroundWorker.DoWork += new DoWorkEventHandler(UpdateChannelBackgroundWorker_DoWork);
            updateChannelBackgroundWorker.RunWorkerAsync(channel);
        }
        //【方法】设置通道默认码流为辅码流QCIF
        private void SetChannelDefaultCodeStreamToSecondaryQCIF(List<object> parameters)
        {
            // Same sequence again, writing SecondaryQCIF before starting the shared update worker.
            Channel channel = parameters[0] as Channel;
            channel.CodeStreamType = CodeStreamType.SecondaryQCIF;

            //调用线程修改通道
            BackgroundWorker updateChannelBackgroundWorker = new BackgroundWorker();
            updateChannelBackgroundWorker.DoWork += new DoWorkEventHandler(UpdateChannelBackgroundWorker_DoWork);
            updateChannelBackgroundWorker.RunWorkerAsync(channel);
        }
        //【方法】播放/停止播放通道树视图项
        private void PlayOrStopPlayChannelTreeViewItem(List<object> parameters)
        {
            // A null channel does nothing. A channel whose parent device is not connected only
            // shows a message, and no worker is started.
            Channel channel = parameters[0] as Channel;
            if (channel != null)
            {
                if (channel.Parent.IsConnected)
                {
                    //取出需要的对象
                    MainPlayViewModel mainPlayViewModel = this.MainPlayFrame.DataContext as MainPlayViewModel;
                    // The play target is the currently selected play frame's PlayViewModel, taken
                    // from MainPlayViewModel.SelectedPlayFrame.DataContext.
                    PlayViewModel selectedPlayFrameViewModel = mainPlayViewModel.SelectedPlayFrame.DataContext as PlayViewModel;
                    List<object> param = new List<object>();

                    //如果通道已经播放，点击菜单会导致通道停止播放
                    if (channel.IsPlaying)
                    {                        
                        // For a channel that is already playing, the stop worker receives the
                        // MainPlayViewModel at index 0 instead of a frame view model, then the
                        // channel at index 1.
                        param.Add(mainPlayViewModel);
                        param.Add(channel);

                        BackgroundWorker stopPlayChannelBackgroundWorker = new BackgroundWorker();
                        stopPlayChannelBackgroundWorker.DoWork += new DoWorkEventHandler(StopPlayChannelBackgroundWorker_DoWork);
                        stopPlayChannelBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(StopPlayChannelBackgroundWorker_RunWorkerCompleted);
                        stopPlayChannelBackgroundWorker.RunWorkerAsync(param);
                        return;
                    }
                    else
                    {
                        //如果所选的播放面框上没有播放过
                        if (selectedPlayFrameViewModel.Pi == null)
                        {
                            // Pi being null marks a frame that has nothing playing. The plain play
                            // worker gets the frame view model and the channel.
                            param.Add(selectedPlayFrameViewModel);
                            param.Add(channel);

                            BackgroundWorker playChannelBackgroundWorker = new BackgroundWorker();
                            playChannelBackgroundWorker.DoWork += new DoWorkEventHandler(PlayChannelBackgroundWorker_DoWork);
                            playChannelBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(PlayChannelBackgroundWorker_RunWorkerCompleted);
                            playChannelBackgroundWorker.RunWorkerAsync(param);
                            return;
                        }
                        //如果所选的播放面框上已经播放过
                        else
                        {
                            //选择开始播放的面框
                            param.Add(selectedPlayFrameViewModel);
                            // When the selected frame already holds playback, the combined worker
                            // gets the same two elements and stops the frame's current stream
                            // before playing this channel.
                            param.Add(channel);

                            BackgroundWorker stopAndPlayChannelBackgroundWorker = new BackgroundWorker();
                            stopAndPlayChannelBackgroundWorker.DoWork += new DoWorkEventHandler(StopAndPlayChannelBackgroundWorker_DoWork);
                            stopAndPlayChannelBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(StopAndPlayChannelBackgroundWorker_RunWorkerCompleted);
                            stopAndPlayChannelBackgroundWorker.RunWorkerAsync(param);
                            return;
                        }
                    }                   
                }
                else
                {
                    // The message joins the parent device's name, a space and a localized suffix
                    // string.
                    string mgi = channel.Parent.Name + " "+(string)Application.Current.FindResource("String_NotConnectedPeriod");
                    MessageBox.Show(mgi);
                }
            }
        }
        //【方法】打开用户管理窗口
        private void OpenUserManagerWindow()
        {
            UserManagerView userManagerView = new UserManagerView();
            // ShowDialog blocks the caller until the user-manager window closes.
            userManagerView.ShowDialog();
        }
        //【方法】打开日志查询窗口
        private void OpenQueryingLogWindow()
        {
            QueryingLogView queryingLogView = new QueryingLogView();
            // ShowDialog blocks the caller until the log-query window closes.
            queryingLogView.ShowDialog();
        }
        //【方法】修改通道名称
        private void ModifyChannelName(List<object> parameters)
        {
            Channel channel = parameters[0] as Channel;
            // The rename view model receives both the logged-in user and the channel. The dialog
            // is modal, so this method returns only after it closes.
            ModifyChannelNameViewModel modifyChannelNameViewModel = new ModifyChannelNameViewModel(LoginUser,channel);
            ModifyChannelNameView modifyChannelNameView = new ModifyChannelNameView(modifyChannelNameViewModel);
            modifyChannelNameView.ShowDialog();
        }
        //【方法】执行布控计划
        private void RunSurveillanceSchedule(List<object> parameters)
        {
            // Expected parameters are the schedule at index 0 and the MainPlayViewModel at index
            // 1. The MainPlayViewModel is later passed as the worker argument.
            SurveillanceSchedule surveillanceSchedule = parameters[0] as SurveillanceSchedule;
            MainPlayViewModel mainPlayViewModel = parameters[1] as MainPlayViewModel;

            //布控计划中有任务时才运行
            if (surveillanceSchedule.SurveillanceTaskItems.Count > 0)
            {
                //检查布控计划中涉及到的所有设备，是否都已经连接
                foreach (SurveillanceTaskItem surveillanceTaskItem in surveillanceSchedule.SurveillanceTaskItems)
                {
                    // Every device behind every surveillance item of every task item is checked.
                    // The first disconnected one shows a message naming it and returns before any
                    // schedule property changes. Example: if the second task item refers to an
                    // offline device, nothing runs and the running or next schedule stays as it
                    // was.
                    foreach (SurveillanceItem surveillanceItem in surveillanceTaskItem.SourceTask.SurveillanceItems)
                    {
                        if (!surveillanceItem.MyDevice.IsConnected)
                        {
                            string message = (string)Application.Current.FindResource("String_DeviceColon")
                                + surveillanceItem.MyDevice.Name +
                                (string)Application.Current.FindResource("String_NotConnectedPeriod");
                            MessageBox.Show(message);
                            return;
                        }
                    }
                }

                //是否要结束正在运行的布控计划
                this.IsCancelRunningSurveillanceSchedule = false;
                // The cancel flag is first cleared to false. If a schedule is already running, the
                // flag is set back to true and the new schedule is stored as
                // NextRunningSurveillanceSchedule, and no worker is started in this call.
                // Otherwise the new schedule starts at once.
                if (this.RunningSurveillanceSchedule != null)
                {
                    //如果已有正在运行的布控计划，取消它，并记下将要运行的布控计划
                    this.IsCancelRunningSurveillanceSchedule = true;
                    this.NextRunningSurveillanceSchedule = surveillanceSchedule;
                }
                else
                {
                    //设置正在运行的布控计划
                    this.RunningSurveillanceSchedule = surveillanceSchedule;

                    //调用线程运行布控计划
                    BackgroundWorker runSurveillanceScheduleBackgroundWorker = new BackgroundWorker();
                    // RunningSurveillanceSchedule is assigned before RunWorkerAsync. The DoWork
                    // handler can therefore read it, and a second call to this method sees a
                    // schedule as running.
                    runSurveillanceScheduleBackgroundWorker.DoWork += new DoWorkEventHandler(RunSurveillanceScheduleBackgroundWorker_DoWork);
                    runSurveillanceScheduleBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunSurveillanceScheduleBackgroundWorker_RunWorkerCompleted);
                    runSurveillanceScheduleBackgroundWorker.RunWorkerAsync(mainPlayViewModel);
                }              
            }             
        }
        //【方法】停止布控计划
        private void StopRunSurveillanceSchedule(List<object> parameters)
        {
            // Only the shared cancel flag is set here; RunningSurveillanceSchedule and
            // NextRunningSurveillanceSchedule are left as they are, and the parameters are not
            // read.
            this.IsCancelRunningSurveillanceSchedule = true;
        }


        #endregion
    }
}
