/*
 * Supplies typed bindings for the time-tracking home page, one static factory per binding
 * expression. Each factory takes the parsed BindingExtension and builds a TypedBinding whose
 * source type is fixed by its generic arguments, so reads and writes go through lambdas instead of
 * reflection. Bindings on TimeTrackingUserHomeViewModel cover commands, the pause and visibility
 * flags and the task list. Bindings on UserTask present each task's status and dates. Each factory
 * copies from the extension only the settings named in its body, such as Source, Converter,
 * StringFormat or TargetNullValue.
 */
namespace SelvoLio.Views {
    using System;
    
    
    /// <summary>
    ///TimeTrackingUserHomeView partial class
    /// </summary>
    public partial class TimeTrackingUserHomeView : global::Microsoft.Maui.Controls.ContentPage {
        /// <summary>
        /// Builds a read-only binding to EndServiceCommand. The getter returns the command with a
        /// success flag of true. The null setter means a target cannot push a value back. The
        /// single handler entry re-reads the command when the view model raises PropertyChanged for
        /// "EndServiceCommand".
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase gpd(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand> binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => (source.EndServiceCommand, true), null, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => source, "EndServiceCommand")
                    });
            // Copying Source lets the markup aim this binding at an explicit object instead of the
            // element's BindingContext. If the extension has no Source, the binding resolves
            // against the context as usual.
            binding.Source = extension.Source;
            return binding;
        }
        
        /// <summary>
        /// Binds to the view model object itself. The getter returns the source unchanged, and the
        /// empty handler array means no property is watched. The target therefore gets a new value
        /// only when the source object is replaced. Source is not copied, so it resolves against
        /// the BindingContext.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase gpe(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => (source, true), null, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>[0]);
        }
        
        /// <summary>
        /// Two-way binding for IsPauseModeEnabled. A target that writes back calls the setter
        /// lambda, which assigns straight to the view model property. The handler listens for the
        /// "IsPauseModeEnabled" notification to refresh the target.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase IsPauseModeEnabledBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, bool>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => (source.IsPauseModeEnabled, true), (global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source, bool value) => source.IsPauseModeEnabled = value, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => source, "IsPauseModeEnabled")
                    });
        }
        
        /// <summary>
        /// Reads and writes IsTogglePause. It refreshes when the view model raises PropertyChanged
        /// for "IsTogglePause".
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase IsTogglePauseConvertedBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, bool> binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, bool>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => (source.IsTogglePause, true), (global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source, bool value) => source.IsTogglePause = value, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => source, "IsTogglePause")
                    });
            // Of the two IsTogglePause bindings, only this one copies a converter. The other,
            // IsTogglePauseBinding, passes the bool through unchanged, so the two targets may see
            // different values for the same state.
            binding.Converter = extension.Converter;
            return binding;
        }
        
        /// <summary>
        /// Same shape as the EndServiceCommand factory, but for TogglePauseCommand, exposed as
        /// IAsyncRelayCommand. The null setter means the binding never writes the command back.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase gph(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand> binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => (source.TogglePauseCommand, true), null, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => source, "TogglePauseCommand")
                    });
            // As in the other command factories, an explicit Source from the markup takes
            // precedence over the BindingContext.
            binding.Source = extension.Source;
            return binding;
        }
        
        /// <summary>
        /// Another pass-through of the whole view model with no change handlers. Property changes
        /// on the view model never re-run this getter.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase gpi(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => (source, true), null, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>[0]);
        }
        
        /// <summary>
        /// Watches the same "IsTogglePause" notification as IsTogglePauseConvertedBinding, so one
        /// PropertyChanged for that name refreshes both targets.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase IsTogglePauseBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            // This binding can write back. A two-way target sets IsTogglePause directly, bypassing
            // the converter used by IsTogglePauseConvertedBinding.
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, bool>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => (source.IsTogglePause, true), (global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source, bool value) => source.IsTogglePause = value, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => source, "IsTogglePause")
                    });
        }
        
        /// <summary>
        /// A second TogglePauseCommand binding with the same body as gph. Because the command is
        /// read through the getter, a replaced command is picked up once the view model raises
        /// "TogglePauseCommand".
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase gpk(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand> binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => (source.TogglePauseCommand, true), null, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => source, "TogglePauseCommand")
                    });
            // The getter expects a TimeTrackingUserHomeViewModel. Whatever Source or
            // BindingContext the binding resolves to must be that type for the command to be read.
            binding.Source = extension.Source;
            return binding;
        }
        
        /// <summary>
        /// Self binding again; its empty handler array means only a change of source object updates
        /// the target.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase gpl(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => (source, true), null, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>[0]);
        }
        
        /// <summary>
        /// EndServiceCommand again, with the same body as gpd. The target receives the
        /// IAsyncRelayCommand instance held by the view model.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase gpm(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand> binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, global::CommunityToolkit.Mvvm.Input.IAsyncRelayCommand>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => (source.EndServiceCommand, true), null, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => source, "EndServiceCommand")
                    });
            binding.Source = extension.Source;
            return binding;
        }
        
        /// <summary>
        /// Self binding with the same body as gpe, gpi and gpl; it resolves against the
        /// BindingContext because Source is not copied.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase gpn(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => (source, true), null, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>[0]);
        }
        
        /// <summary>
        /// Binds ToggleTimeEventsCommand. Unlike the pause and end-service commands, it is typed as
        /// IRelayCommand, the synchronous relay command interface. The handler re-reads it on a
        /// "ToggleTimeEventsCommand" notification.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase ToggleTimeEventsCommandBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand> binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, global::CommunityToolkit.Mvvm.Input.IRelayCommand>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => (source.ToggleTimeEventsCommand, true), null, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => source, "ToggleTimeEventsCommand")
                    });
            // Source is copied so the command can be taken from an explicitly named object rather
            // than the BindingContext.
            binding.Source = extension.Source;
            return binding;
        }
        
        /// <summary>
        /// Two-way binding on IsTimeEventsVisible. A write from the target assigns the view model
        /// property through the setter. If the view model raises PropertyChanged for that name,
        /// gpr's target updates too, since it watches the same property.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase gpp(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, bool>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => (source.IsTimeEventsVisible, true), (global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source, bool value) => source.IsTimeEventsVisible = value, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => source, "IsTimeEventsVisible")
                    });
        }
        
        /// <summary>
        /// Binds the task list through a two-step path, UserTaskModel then UserTasks. The first
        /// handler watches the view model for "UserTaskModel", and the second watches the current
        /// model for "UserTasks". Replacing either the model or its collection therefore re-runs
        /// the getter. Item additions and removals travel through the ObservableCollection itself,
        /// not through this binding.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase UserTasksBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            // The getter uses ?. so a null UserTaskModel yields (null, true). The target is handed
            // a null collection as a valid value, rather than the path being treated as failed.
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, global::System.Collections.ObjectModel.ObservableCollection<global::Brimera.Objects.UserTask>>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => (source.UserTaskModel?.UserTasks, true), (global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source, global::System.Collections.ObjectModel.ObservableCollection<global::Brimera.Objects.UserTask> value) => {
                        // The setter reads UserTaskModel once into a local, so the null check and
                        // the assignment act on the same instance.
                        global::SelvoLio.ViewModels.UserTaskModel typedSource = source.UserTaskModel;
                        // With no model present, a collection written back from the target is
                        // dropped without error.
                        if ((typedSource != null)) {
                            typedSource.UserTasks = value;
                        }
                    }, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => source, "UserTaskModel"),
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => source.UserTaskModel, "UserTasks")
                    });
        }
        
        /// <summary>
        /// Same body as gpp: a two-way IsTimeEventsVisible binding listening for the same
        /// notification.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase gpr(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            return new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, bool>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => (source.IsTimeEventsVisible, true), (global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source, bool value) => source.IsTimeEventsVisible = value, new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel, object>, string>((global::SelvoLio.ViewModels.TimeTrackingUserHomeViewModel source) => source, "IsTimeEventsVisible")
                    });
        }
        
        /// <summary>
        /// Binds one UserTask's TaskStatus enum, so the source here is a task item rather than the
        /// page's view model. The handler watches the task itself for "TaskStatus", and the setter
        /// allows write-back of an EUserTaskStatus value.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase TaskStatusBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            global::Microsoft.Maui.Controls.Internals.TypedBinding<global::Brimera.Objects.UserTask, global::Brimera.Objects.EUserTaskStatus> binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::Brimera.Objects.UserTask, global::Brimera.Objects.EUserTaskStatus>((global::Brimera.Objects.UserTask source) => (source.TaskStatus, true), (global::Brimera.Objects.UserTask source, global::Brimera.Objects.EUserTaskStatus value) => source.TaskStatus = value, new global::System.Tuple<global::System.Func<global::Brimera.Objects.UserTask, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::Brimera.Objects.UserTask, object>, string>((global::Brimera.Objects.UserTask source) => source, "TaskStatus")
                    });
            // The converter from the markup turns the EUserTaskStatus value into what the target
            // property needs. Without one, the raw enum value reaches the target.
            binding.Converter = extension.Converter;
            return binding;
        }
        
        /// <summary>
        /// Two-way binding on a task's BeginDate, a non-nullable DateTime, refreshed on its
        /// "BeginDate" notification.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase BeginDateBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            global::Microsoft.Maui.Controls.Internals.TypedBinding<global::Brimera.Objects.UserTask, global::System.DateTime> binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::Brimera.Objects.UserTask, global::System.DateTime>((global::Brimera.Objects.UserTask source) => (source.BeginDate, true), (global::Brimera.Objects.UserTask source, global::System.DateTime value) => source.BeginDate = value, new global::System.Tuple<global::System.Func<global::Brimera.Objects.UserTask, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::Brimera.Objects.UserTask, object>, string>((global::Brimera.Objects.UserTask source) => source, "BeginDate")
                    });
            // StringFormat is applied as the DateTime goes to the target. For example, a format of
            // "{0:HH:mm}" renders 14:05:00 as "14:05".
            binding.StringFormat = extension.StringFormat;
            return binding;
        }
        
        /// <summary>
        /// EndDate is a nullable DateTime, so a task without an end produces a null value through
        /// this getter.
        /// </summary>
        internal static global::Microsoft.Maui.Controls.BindingBase EndDateBinding(global::Microsoft.Maui.Controls.Xaml.BindingExtension extension) {
            global::Microsoft.Maui.Controls.Internals.TypedBinding<global::Brimera.Objects.UserTask, System.Nullable<global::System.DateTime>> binding = new global::Microsoft.Maui.Controls.Internals.TypedBinding<global::Brimera.Objects.UserTask, System.Nullable<global::System.DateTime>>((global::Brimera.Objects.UserTask source) => (source.EndDate, true), (global::Brimera.Objects.UserTask source, System.Nullable<global::System.DateTime> value) => source.EndDate = value, new global::System.Tuple<global::System.Func<global::Brimera.Objects.UserTask, object>, string>[] {
                        new global::System.Tuple<global::System.Func<global::Brimera.Objects.UserTask, object>, string>((global::Brimera.Objects.UserTask source) => source, "EndDate")
                    });
            // The same StringFormat handling as BeginDate applies when EndDate has a value.
            binding.StringFormat = extension.StringFormat;
            // TargetNullValue supplies what the target shows when EndDate is null, so an open task
            // can display a placeholder instead of an empty field.
            binding.TargetNullValue = extension.TargetNullValue;
            return binding;
        }
    }
}
