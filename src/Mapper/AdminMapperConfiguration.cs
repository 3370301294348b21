/*
 * Defines an AutoMapper profile that converts between the stored countdown settings and the admin
 * settings model in both directions. Members copy across by matching names, and the Order property
 * gives this profile a fixed position among other ordered mapper profiles.
 */
using AutoMapper;
using MelveVo.Plugin.Misc.CountdownTimer.Models;
using Nop.Core.Infrastructure.Mapper;

namespace MelveVo.Plugin.Misc.CountdownTimer.Mapper
{
    public class AdminMapperConfiguration : Profile, IOrderedMapperProfile
    {

        public AdminMapperConfiguration()
        {
            // Settings to model: each listed member is marked Ignore, so it keeps its default
            // value after mapping and AutoMapper's configuration validation does not report it as
            // unmapped. The store URL, registration flag, store scope, custom properties,
            // Available lists and every _OverrideForStore flag must be filled in by the caller
            // after Map.
            CreateMap<CountdownSettings, CountdownSettingsModel>()
                .ForMember(dest => dest.StoreUrl, mo => mo.Ignore())
                .ForMember(dest => dest.IsRegisted, mo => mo.Ignore())
                .ForMember(dest => dest.ActiveStoreScopeConfiguration, mo => mo.Ignore())
                .ForMember(dest => dest.CustomProperties, mo => mo.Ignore())
                .ForMember(dest => dest.AvailableWidgetsProductPage, mo => mo.Ignore())
                .ForMember(dest => dest.AvailableWidgetsProductBox, mo => mo.Ignore())
                .ForMember(dest => dest.AvailableClockFaces, mo => mo.Ignore())
                .ForMember(dest => dest.AvailableDisplayCountdownValues, mo => mo.Ignore())
                .ForMember(dest => dest.Enabled_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.ShowOnProductPage_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.ShowOnProductBox_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.WidgetZoneProductPage_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.WidgetZoneProductBox_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.DisplayCountdownHeading_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.DisplayCountdownCaption_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.CountdownTitle_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.YearsTitle_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.MonthsTitle_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.DaysTitle_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.HoursTitle_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.MinutesTitle_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.SecondsTitle_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.ClockFace_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.ShowSeconds_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.Color_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.BackgroundColor_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.ColorHeadingText_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.ColorCaptionText_OverrideForStore, mo => mo.Ignore())
                .ForMember(dest => dest.SkipSpecialPriceMoreThanDays_OverrideForStore, mo => mo.Ignore());

            // Model to settings uses plain name matching, so the model's extra members are not
            // used. A new settings property with no matching model member would show up as
            // unmapped in configuration validation.
            CreateMap<CountdownSettingsModel, CountdownSettings>();
        }

        #region Properties

        /// <summary>
        /// Order of this mapper implementation
        /// </summary>
        public int Order
        {
            // A fixed 0, so this profile's position does not depend on any state.
            get { return 0; }
        }

        #endregion
    }
}
