/*
 * Wraps one notification record as read-only display properties. Null text becomes an empty
 * string, long messages are shortened, and the notification type is mapped to a label, a colour
 * brush and an icon name. Nothing is cached: each getter reads the wrapped record on every access.
 */
using System;
using System.Windows;
using System.Windows.Media;
using WpfBrabevel.Services;
using static WpfBrabevel.Services.ApiService;

namespace WpfBrabevel.ViewModels
{
    internal class NotificationItemViewModel
    {
        private readonly NotificationDto _n;

        public NotificationItemViewModel(NotificationDto n) => _n = n;

        public string Objet => _n.Objet ?? "";
        /// <summary>
        /// Messages over 80 characters keep their first 80 characters plus an ellipsis, so a
        /// 100-character message shows 81 characters. A null message gives an empty string.
        /// </summary>
        public string MessageCourt => _n.Message?.Length > 80
                                          ? _n.Message.Substring(0, 80) + "…"
                                          : _n.Message ?? "";
        public DateTime DateEnvoi => _n.DateEnvoi;
        public string DestinataireNom => _n.DestinataireNom;
        public int? CommandeLieeId => _n.IdCommande;
        public Visibility CommandeLieeVisibility =>
            _n.IdCommande.HasValue ? Visibility.Visible : Visibility.Collapsed;

        public string TypeLibelle => _n.Type ?? "Info";

        /// <summary>
        /// Each read builds a new brush. A null or unrecognised type falls to the default blue,
        /// which matches the "Info" fallback in TypeLibelle.
        /// </summary>
        public Brush CouleurType => _n.Type switch
        {
            "Succes" => new SolidColorBrush((Color)ColorConverter.ConvertFromString("#4CAF50")),
            "Avertissement" => new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF9800")),
            "Urgent" => new SolidColorBrush((Color)ColorConverter.ConvertFromString("#F44336")),
            _ => new SolidColorBrush((Color)ColorConverter.ConvertFromString("#2196F3"))
        };

        /// <summary>
        /// Uses the same type cases as CouleurType, and a null or unknown type gives the
        /// information icon.
        /// </summary>
        public string IconeType => _n.Type switch
        {
            "Succes" => "CheckCircleOutline",
            "Avertissement" => "AlertOutline",
            "Urgent" => "AlertDecagram",
            _ => "InformationOutline"
        };
    }
}
