#pragma warning disable 1591

namespace Solrevel.Droid
{
	public partial class Resource
	{
		public partial class String
		{
			/// <summary>
			/// Names that start with an uppercase letter are listed first, and the list follows
			/// name order rather than value order. APP_UNLOCK_VIEW (2131230810) and
			/// APP_UNLOCK_VIEW_DEPRECATED (2131230824) are two separate ids fourteen apart, not one
			/// resource under two names.
			/// </summary>
			public const int APP_UNLOCK_VIEW = 2131230810;
			public const int APP_UNLOCK_VIEW_DEPRECATED = 2131230824;
			/// <summary>
			/// The five Fingerprint ids form an unbroken block from 2131230762 to 2131230766, in
			/// the value order Description, Hint, CancelButton, Success, Error. Four of them are
			/// copied into QuasaDex.Security.Droid.Resource.String, which gets the numbers that
			/// were current when it was compiled.
			/// </summary>
			public const int FingerprintDetectionError = 2131230766;
			public const int FingerprintDetectionSuccess = 2131230765;
			public const int FingerprintDialogCancelButton = 2131230764;
			public const int FingerprintDialogDescription = 2131230762;
			public const int FingerprintDialogHint = 2131230763;
			public const int TIME_TRACKING_VIEW = 2131230850;
			/// <summary>
			/// The abc_ ids lie between 2131230720 and 2131230752, but the listing follows names.
			/// The abc_font_family_* ids hold 2131230741–2131230752 yet appear before
			/// abc_search_hint at 2131230730, and search_menu_title (2131230739) and
			/// status_bar_notification_info_overflow (2131230740) fill the gap further down.
			/// </summary>
			public const int abc_action_bar_home_description = 2131230720;
			public const int abc_action_bar_home_description_format = 2131230721;
			public const int abc_action_bar_home_subtitle_description_format = 2131230722;
			public const int abc_action_bar_up_description = 2131230723;
			public const int abc_action_menu_overflow_description = 2131230724;
			public const int abc_action_mode_done = 2131230725;
			public const int abc_activity_chooser_view_see_all = 2131230726;
			public const int abc_activitychooserview_choose_application = 2131230727;
			public const int abc_capital_off = 2131230728;
			public const int abc_capital_on = 2131230729;
			public const int abc_font_family_body_1_material = 2131230741;
			public const int abc_font_family_body_2_material = 2131230742;
			public const int abc_font_family_button_material = 2131230743;
			public const int abc_font_family_caption_material = 2131230744;
			public const int abc_font_family_display_1_material = 2131230745;
			public const int abc_font_family_display_2_material = 2131230746;
			public const int abc_font_family_display_3_material = 2131230747;
			public const int abc_font_family_display_4_material = 2131230748;
			public const int abc_font_family_headline_material = 2131230749;
			public const int abc_font_family_menu_material = 2131230750;
			public const int abc_font_family_subhead_material = 2131230751;
			public const int abc_font_family_title_material = 2131230752;
			public const int abc_search_hint = 2131230730;
			public const int abc_searchview_description_clear = 2131230731;
			public const int abc_searchview_description_query = 2131230732;
			public const int abc_searchview_description_search = 2131230733;
			public const int abc_searchview_description_submit = 2131230734;
			public const int abc_searchview_description_voice = 2131230735;
			public const int abc_shareactionprovider_share_with = 2131230736;
			public const int abc_shareactionprovider_share_with_application = 2131230737;
			public const int abc_toolbar_collapse_description = 2131230738;
			/// <summary>
			/// app_name is 2131230767, and app_name_dev, app_name_stage and app_name_prod are three
			/// separate ids at 2131230768, 2131230769 and 2131230770. Name order puts prod before
			/// stage even though prod has the higher value.
			/// </summary>
			public const int app_name = 2131230767;
			public const int app_name_dev = 2131230768;
			public const int app_name_prod = 2131230770;
			public const int app_name_stage = 2131230769;
			/// <summary>
			/// The three app_unlock_confirm_view ids sit at 2131230830–2131230832 in the order
			/// header, login_with_username, logout, right after app_unlock_view_alert_message at
			/// 2131230829.
			/// </summary>
			public const int app_unlock_confirm_view_header = 2131230830;
			public const int app_unlock_confirm_view_login_with_username_button_text = 2131230831;
			public const int app_unlock_confirm_view_logout_button_text = 2131230832;
			/// <summary>
			/// In each app_unlock_view alert pair the title id is one lower than its message id.
			/// For example, different_pins has title 2131230821 and message 2131230822, wrong_pin
			/// has 2131230819 and 2131230820, and the plain alert has 2131230828 and 2131230829.
			/// Name order lists the message first.
			/// </summary>
			public const int app_unlock_view_alert_different_pins_message = 2131230822;
			public const int app_unlock_view_alert_different_pins_title = 2131230821;
			public const int app_unlock_view_alert_message = 2131230829;
			public const int app_unlock_view_alert_message_title = 2131230828;
			public const int app_unlock_view_alert_wrong_pin_message = 2131230820;
			public const int app_unlock_view_alert_wrong_pin_title = 2131230819;
			public const int app_unlock_view_confirm_new_pin = 2131230815;
			public const int app_unlock_view_create_pin_and_touchid_title = 2131230812;
			public const int app_unlock_view_create_pin_title = 2131230811;
			public const int app_unlock_view_delete = 2131230818;
			public const int app_unlock_view_enter_new_pin = 2131230814;
			public const int app_unlock_view_enter_pin = 2131230813;
			public const int app_unlock_view_header = 2131230825;
			public const int app_unlock_view_login_with_username_button_text = 2131230826;
			public const int app_unlock_view_logout = 2131230817;
			public const int app_unlock_view_logout_button_text = 2131230827;
			public const int app_unlock_view_unlock_with_touchid_hint = 2131230823;
			public const int app_unlock_view_unlock_with_username = 2131230816;
			public const int appbar_scrolling_view_behavior = 2131230753;
			public const int appstore_url = 2131230919;
			public const int background_data_refresh_available_again_alert_message = 2131230795;
			public const int background_data_refresh_available_again_alert_title = 2131230794;
			public const int background_data_refresh_unavailable_alert_message_droid = 2131230792;
			public const int background_data_refresh_unavailable_alert_message_ios = 2131230793;
			public const int background_data_refresh_unavailable_alert_title = 2131230791;
			public const int bottom_sheet_behavior = 2131230754;
			public const int breakduration_picker_dialog_negative_button_text = 2131230906;
			public const int breakduration_picker_dialog_positiv_button_text = 2131230907;
			public const int cannot_open_app_download_link_alert_message = 2131230918;
			public const int cannot_open_app_download_link_alert_title = 2131230917;
			public const int change_password_view_alert_button_title = 2131230905;
			public const int change_password_view_password_change_password_message_text = 2131230900;
			public const int change_password_view_password_change_password_message_title = 2131230899;
			public const int change_password_view_password_failure_message_text = 2131230904;
			public const int change_password_view_password_failure_message_title = 2131230903;
			public const int change_password_view_password_is_empty_message_text = 2131230898;
			public const int change_password_view_password_is_empty_message_title = 2131230897;
			public const int change_password_view_password_policy_message_title = 2131230902;
			public const int change_password_view_show_password_policy_button_title = 2131230901;
			public const int change_password_view_title = 2131230896;
			public const int character_counter_pattern = 2131230755;
			public const int common_info = 2131230773;
			public const int common_no = 2131230772;
			public const int common_yes = 2131230771;
			public const int generic_backend_exception = 2131230776;
			public const int generic_error = 2131230774;
			public const int generic_exception = 2131230775;
			public const int get_orders_response_status_failed_alert_message_format = 2131230784;
			public const int get_orders_response_status_unknown_alert_message_format = 2131230785;
			public const int googleplay_url = 2131230920;
			public const int incompatible_app_version_view_error_message_appstore_format = 2131230908;
			public const int incompatible_app_version_view_error_message_googleplay_format = 2131230909;
			public const int incompatible_app_version_view_open_appstore_title = 2131230910;
			public const int incompatible_app_version_view_open_googleplay_title = 2131230911;
			/// <summary>
			/// The six invalid_time_tracking_state ids take 2131230778–2131230783, right after
			/// stop_time_tracking_invalid_state_exception at 2131230777, but name order mixes them.
			/// start_start is 778, start_stop disabled and enabled are 780 and 782, stop_start
			/// disabled and enabled are 781 and 783, and stop_stop is 779.
			/// </summary>
			public const int invalid_time_tracking_state_start_start_too_early_exception = 2131230778;
			public const int invalid_time_tracking_state_start_stop_edit_break_duration_disabled_too_early_exception = 2131230780;
			public const int invalid_time_tracking_state_start_stop_edit_break_duration_enabled_too_early_exception = 2131230782;
			public const int invalid_time_tracking_state_stop_start_edit_break_duration_disabled_too_early_exception = 2131230781;
			public const int invalid_time_tracking_state_stop_start_edit_break_duration_enabled_too_early_exception = 2131230783;
			public const int invalid_time_tracking_state_stop_stop_too_early_exception = 2131230779;
			public const int library_name = 2131230761;
			public const int login_art_view_pin_and_touchid_item_text = 2131230848;
			public const int login_art_view_pin_item_text = 2131230847;
			public const int login_art_view_title = 2131230846;
			public const int login_art_view_username_item_text = 2131230849;
			/// <summary>
			/// The login_view ids cover 2131230796 to 2131230809. The lowest,
			/// switch_unlock_method_title, is listed last, and the offline failure pair keeps its
			/// title, 2131230808, just below its message, 2131230809.
			/// </summary>
			public const int login_view_login_button_text = 2131230797;
			public const int login_view_login_failure_massage_header = 2131230805;
			public const int login_view_login_failure_massage_must_use_same_username = 2131230807;
			public const int login_view_login_failure_massage_server_connection_failed = 2131230806;
			public const int login_view_login_failure_offline_massage = 2131230809;
			public const int login_view_login_failure_offline_massage_title = 2131230808;
			public const int login_view_password_hint_text = 2131230800;
			public const int login_view_reset_button_text = 2131230798;
			public const int login_view_reset_cancel = 2131230803;
			public const int login_view_reset_email_hint = 2131230802;
			public const int login_view_reset_email_message = 2131230801;
			public const int login_view_reset_send = 2131230804;
			public const int login_view_switch_unlock_method_title = 2131230796;
			public const int login_view_username_hint_text = 2131230799;
			public const int missing_time_view_comment_hint_text = 2131230895;
			public const int missing_time_view_duration_placeholder_text = 2131230893;
			public const int missing_time_view_duration_title_label_text = 2131230892;
			public const int missing_time_view_duration_unit_label_text = 2131230894;
			public const int missing_time_view_reason_label_text = 2131230891;
			/// <summary>
			/// The optional_app_update_available ids run from 2131230912 to 2131230916 in the order
			/// title, appstore message, googleplay message, confirm, decline. They follow directly
			/// after the four incompatible_app_version_view ids at 2131230908–2131230911.
			/// </summary>
			public const int optional_app_update_available_button_confirm = 2131230915;
			public const int optional_app_update_available_button_decline = 2131230916;
			public const int optional_app_update_available_message_appstore_format = 2131230913;
			public const int optional_app_update_available_message_googleplay_format = 2131230914;
			public const int optional_app_update_available_title = 2131230912;
			public const int order_aid_prefix = 2131230851;
			public const int order_locked_by_allow_work_unlimited_explanation = 2131230790;
			public const int order_locked_by_edit_expired_explanation = 2131230789;
			public const int order_locked_by_status_explanation = 2131230788;
			public const int order_status_explanation_message_format = 2131230868;
			public const int order_status_explanation_title = 2131230867;
			public const int password_toggle_content_description = 2131230756;
			public const int path_password_eye = 2131230757;
			public const int path_password_eye_mask_strike_through = 2131230758;
			public const int path_password_eye_mask_visible = 2131230759;
			public const int path_password_strike_through = 2131230760;
			public const int search_menu_title = 2131230739;
			/// <summary>
			/// settings_view_title is 2131230839, and the other settings_view ids climb to
			/// version_text_format at 2131230845. So change_password_item_text, listed first, sits
			/// in the middle of that range at 2131230843.
			/// </summary>
			public const int settings_view_change_password_item_text = 2131230843;
			public const int settings_view_done = 2131230840;
			public const int settings_view_login_art_item_text = 2131230842;
			public const int settings_view_logout_item_text = 2131230844;
			public const int settings_view_term_of_use_item_text = 2131230841;
			public const int settings_view_title = 2131230839;
			public const int settings_view_version_text_format = 2131230845;
			public const int status_bar_notification_info_overflow = 2131230740;
			public const int stop_time_tracking_invalid_state_exception = 2131230777;
			public const int term_of_use_view_alert_message = 2131230836;
			public const int term_of_use_view_alert_message_cancel_button_text = 2131230837;
			public const int term_of_use_view_alert_message_dismiss_button_text = 2131230838;
			public const int term_of_use_view_alert_message_title = 2131230835;
			public const int term_of_use_view_confirm_button_text = 2131230833;
			public const int term_of_use_view_dismiss_button_text = 2131230834;
			public const int time_tracking_edit_response_status_failed_alert_message_format = 2131230786;
			public const int time_tracking_edit_response_status_unknown_alert_message_format = 2131230787;
			/// <summary>
			/// Digits sort before letters, so the 30, 45 and 60 minute ids lead the
			/// time_tracking_edit_view group. Yet their values, 2131230921–2131230923, along with
			/// max_absence_warning at 2131230924 and max_break_warning at 2131230925, are above
			/// every other id in the group, which otherwise spans 2131230869 to 2131230890.
			/// </summary>
			public const int time_tracking_edit_view_30_minutes = 2131230921;
			public const int time_tracking_edit_view_45_minutes = 2131230922;
			public const int time_tracking_edit_view_60_minutes = 2131230923;
			public const int time_tracking_edit_view_absence_duration_title = 2131230886;
			public const int time_tracking_edit_view_absencetime_label_text = 2131230873;
			public const int time_tracking_edit_view_break_duration_title = 2131230885;
			public const int time_tracking_edit_view_break_label_text = 2131230880;
			public const int time_tracking_edit_view_break_unit_label_text = 2131230881;
			public const int time_tracking_edit_view_comment_hint_text = 2131230884;
			public const int time_tracking_edit_view_confirm_cancel_message = 2131230890;
			public const int time_tracking_edit_view_confirm_cancel_title = 2131230889;
			public const int time_tracking_edit_view_confirm_delete_message = 2131230888;
			public const int time_tracking_edit_view_confirm_delete_title = 2131230887;
			public const int time_tracking_edit_view_dismiss_button_text = 2131230870;
			public const int time_tracking_edit_view_from_label_text = 2131230876;
			public const int time_tracking_edit_view_from_placeholder_text = 2131230877;
			public const int time_tracking_edit_view_hours_abbreviation = 2131230874;
			public const int time_tracking_edit_view_max_absence_warning = 2131230924;
			public const int time_tracking_edit_view_max_break_warning = 2131230925;
			public const int time_tracking_edit_view_minutes_abbreviation = 2131230875;
			public const int time_tracking_edit_view_save_button_text = 2131230869;
			public const int time_tracking_edit_view_stamped_label_text = 2131230882;
			public const int time_tracking_edit_view_stamped_suffix_text = 2131230883;
			public const int time_tracking_edit_view_till_label_text = 2131230878;
			public const int time_tracking_edit_view_till_placeholder_text = 2131230879;
			public const int time_tracking_edit_view_total_worktime_label_text = 2131230872;
			public const int time_tracking_edit_view_worktime_label_text = 2131230871;
			/// <summary>
			/// The time_tracking_view ids run from updated_at at 2131230852 to the
			/// too_much_time_tracked explanation at 2131230866, just after TIME_TRACKING_VIEW
			/// (2131230850) and order_aid_prefix (2131230851). The too_much_time_tracked alert
			/// title and message are 2131230859 and 2131230860, while its explanation is separate.
			/// </summary>
			public const int time_tracking_view_fallback_text = 2131230863;
			public const int time_tracking_view_generic_alert_message = 2131230862;
			public const int time_tracking_view_generic_alert_title = 2131230861;
			public const int time_tracking_view_no_orders_available = 2131230864;
			public const int time_tracking_view_no_project_end_date = 2131230865;
			public const int time_tracking_view_not_updated = 2131230853;
			public const int time_tracking_view_outbox_alert_message = 2131230856;
			public const int time_tracking_view_outbox_alert_title = 2131230855;
			public const int time_tracking_view_readonly_alert_message = 2131230858;
			public const int time_tracking_view_readonly_alert_title = 2131230857;
			public const int time_tracking_view_today_button_title = 2131230854;
			public const int time_tracking_view_tracking_status_too_much_time_tracked_alert_message = 2131230860;
			public const int time_tracking_view_tracking_status_too_much_time_tracked_alert_title = 2131230859;
			public const int time_tracking_view_tracking_status_too_much_time_tracked_explanation = 2131230866;
			public const int time_tracking_view_updated_at = 2131230852;
			
			/// <summary>
			/// The static constructor calls Xamarin.Android's ResourceIdManager.UpdateIdValues. It
			/// runs only on the first run-time use of a static member of this class, and reading a
			/// const field above never counts as that, because the compiler puts the number
			/// straight into the caller.
			/// </summary>
			static String()
			{
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			/// <summary>
			/// A private constructor stops code outside this class from creating instances, so the
			/// class serves only to hold its constants.
			/// </summary>
			private String()
			{
			}
		}

		public partial class Color
		{
			/// <summary>
			/// The color ids run without gaps from 2131099648 to 2131099658, one per entry in the
			/// order listed, and unlike the strings they are not in name order. Solrevel_White
			/// (2131099649), solrevelWhite (2131099651) and white (2131099658) are three distinct
			/// ids.
			/// </summary>
			public const int Settings_View_White_Jogging = 2131099648;
			public const int Solrevel_White = 2131099649;
			public const int black = 2131099650;
			public const int solrevelWhite = 2131099651;
			public const int dark_blue = 2131099652;
			public const int gray = 2131099653;
			public const int light_gray = 2131099654;
			public const int light_red = 2131099655;
			public const int medium_blue = 2131099656;
			public const int red = 2131099657;
			public const int white = 2131099658;
		}

		public partial class Drawable
		{
			/// <summary>
			/// The drawable ids run without gaps from 2130837504 to 2130837524 in the order listed.
			/// Each OrderList colour has its Start id one below its Stop id, for example
			/// OrderListBlueStart 2130837504 and OrderListBlueStop 2130837505.
			/// </summary>
			public const int OrderListBlueStart = 2130837504;
			public const int OrderListBlueStop = 2130837505;
			public const int OrderListGreenStart = 2130837506;
			public const int OrderListGreenStop = 2130837507;
			public const int OrderListRedStart = 2130837508;
			public const int OrderListRedStop = 2130837509;
			public const int OrderListYellowStart = 2130837510;
			public const int OrderListYellowStop = 2130837511;
			public const int selected_date_item = 2130837512;
			public const int selected_item = 2130837513;
			public const int unselected_date_item = 2130837514;
			public const int ic_startblue = 2130837515;
			public const int ic_status_checkmark_blue = 2130837516;
			public const int ic_status_checkmark_green_dark = 2130837517;
			public const int ic_status_checkmark_grey = 2130837518;
			public const int ic_status_checkmark_orange = 2130837519;
			public const int ic_status_checkmark_red = 2130837520;
			public const int ic_status_checkmark_yellow = 2130837521;
			public const int ic_status_cross_orange = 2130837522;
			public const int ic_status_cross_red = 2130837523;
			public const int ic_stopblue = 2130837524;
		}

		public partial class Style
		{
			/// <summary>
			/// Style holds just one constant, so Solrevel_Theme_Dialog is the only style id this
			/// class provides.
			/// </summary>
			public const int Solrevel_Theme_Dialog = 2131623936;
		}
	}
}
#pragma warning restore 1591
