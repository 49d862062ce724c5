/*
 * Fetches one seller's dashboard summary from ApiService once, at construction, and exposes it as
 * bindable counts, a revenue figure with its display string, a greeting built from UserSession,
 * and a list of recent deliveries. Each setter raises PropertyChanged so a WPF view refreshes as
 * values arrive. The nested DashboardModel is the item type of that list, mapped from the API's
 * recent deliveries with the same null defaults as the order screen. Only the constructor starts
 * the load, so the data is never fetched again by this class.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using WpfBrabevel.Services;

namespace WpfBrabevel.ViewModels
{
    public class DashboardViewModel : INotifyPropertyChanged
    {
        private readonly ApiService _api;
        private readonly int _vendeurId;

        /// <summary>
        /// The backing fields start at zero and stay there until a successful response is applied.
        /// </summary>
        private int _compteCommandesEnvoyees;
        private int _compteCommandesPreparer;
        private int _compteCommandesUrgentes;
        private decimal _chiffreAffaires;

        public int CompteCommandesEnvoyees
        {
            get => _compteCommandesEnvoyees;
            set { _compteCommandesEnvoyees = value; OnPropertyChanged(); }
        }

        public int CompteCommandesPreparer
        {
            get => _compteCommandesPreparer;
            set { _compteCommandesPreparer = value; OnPropertyChanged(); }
        }

        public int CompteCommandesUrgentes
        {
            get => _compteCommandesUrgentes;
            set { _compteCommandesUrgentes = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// The setter also raises a change for AffichageChiffreAffaires, because that string is
        /// derived from this value and has no setter of its own to notify.
        /// </summary>
        public decimal CompteChiffreAffaires
        {
            get => _chiffreAffaires;
            set
            {
                _chiffreAffaires = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(AffichageChiffreAffaires));
            }
        }

        /// <summary>
        /// The decimal is formatted with the current culture, followed by a space and the euro
        /// sign, so 1250.50 shows as "1250,50 €" under a French culture and "1250.50 €" under an
        /// English one.
        /// </summary>
        public string AffichageChiffreAffaires =>
            $"{CompteChiffreAffaires} €";

        /// <summary>
        /// Read from UserSession on every get. This class never raises a change for it, so a view
        /// shows whatever the session holds when it binds.
        /// </summary>
        public string NomCompletVendeur => "Bonjour " + UserSession.Prenom + " " + UserSession.Nom;

        /// <summary>
        /// Filled in place by the load. It is created in the constructor so bindings see a non-null
        /// collection before any data arrives.
        /// </summary>
        public ObservableCollection<DashboardModel> CommandesEnvoyees { get; set; }

        public DashboardViewModel(int vendeurId)
        {
            _api = new ApiService();
            _vendeurId = vendeurId;

            CommandesEnvoyees = new ObservableCollection<DashboardModel>();


             // Fire-and-forget. The load catches and shows its own errors, so nothing reaches the caller.
             _ = ChargerDashboardAsync();
        }
        private async Task ChargerDashboardAsync()
        {
            // Any error is shown in a message. Whatever was already set is kept, at worst
            // zero counts and an empty list.
            try
            {
                var dash = await _api.GetDashboardAsync(_vendeurId);

                // A null response, or one with Success set to false, ends the load silently with
                // no message, leaving zero counts and an empty list.
                if (dash == null || !dash.Success)
                    return;
                // The four counts are set before the list is touched, and each assignment raises
                // its own change.
                CompteCommandesEnvoyees = dash.CompteEnvoyees;
                CompteCommandesPreparer = dash.CompteAPreparer;
                CompteCommandesUrgentes = dash.CompteUrgentes;
                CompteChiffreAffaires = dash.ChiffreAffaires;

                // on remplit la liste avec les livraisons récentes
                CommandesEnvoyees.Clear();
                // If this list is null, the loop throws after the counts are set. The catch below
                // then shows the error and keeps those counts with an empty list.
                foreach (var l in dash.LivraisonsRecentes)
                {
                    // Nulls get the same defaults as on the order screen: names and product become
                    // "N/A", status becomes "En attente", and a missing order date becomes the
                    // current local time.
                    CommandesEnvoyees.Add(new DashboardModel
                    {
                        IdCommande = l.IdCommande,

                        // sécurisé : si null → on met "N/A"
                        ClientNom = l.ClientNom ?? "N/A",
                        ClientPrenom = l.ClientPrenom ?? "N/A",

                        ProduitNom = l.ProduitNom ?? "N/A",
                        Statut = l.Statut ?? "En attente",

                        DateCommande = l.DateCommande ?? DateTime.Now,
                        DateEnvoi = l.DateEnvoi,
                        DateLivraison = l.DateLivraison
                    });
                }

                // Raises a change for the collection property itself after filling, in addition to
                // the per-item notifications the ObservableCollection already sends.
                OnPropertyChanged(nameof(CommandesEnvoyees));
            }
            catch (Exception ex)
            {
                MessageBox.Show("Erreur : " + ex.Message, "Erreur");
            }
        }


        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string? name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        // Classe pour la liste du Dashboard
        public class DashboardModel : INotifyPropertyChanged
        {
            /// <summary>
            /// The string fields start empty and the setters store "" for null. Change names are
            /// passed as literals, so they must match the property names exactly for bindings to
            /// update.
            /// </summary>
            private string _clientNom = "";
            private string _clientPrenom = "";
            private string _produitNom = "";
            private string _statut = "";

            public int IdCommande { get; set; }

            public string ClientNom
            {
                get => _clientNom;
                set { _clientNom = value ?? ""; OnPropertyChanged("ClientNom"); }
            }

            public string ClientPrenom
            {
                get => _clientPrenom;
                set { _clientPrenom = value ?? ""; OnPropertyChanged("ClientPrenom"); }
            }

            public string ClientComplet => ClientPrenom + " " + ClientNom;

            public string ProduitNom
            {
                get => _produitNom;
                set { _produitNom = value ?? ""; OnPropertyChanged("ProduitNom"); }
            }

            public string Statut
            {
                get => _statut;
                set { _statut = value ?? ""; OnPropertyChanged("Statut"); }
            }

            /// <summary>
            /// These dates raise no change when set; the load assigns them only in the object
            /// initializer, before the item is added to the list.
            /// </summary>
            public DateTime DateCommande { get; set; }
            public DateTime? DateEnvoi { get; set; }
            public DateTime? DateLivraison { get; set; }
            /// <summary>
            /// Shows day/month/year with 24-hour hours and minutes, where '/' becomes the current
            /// culture's date separator; a null DateEnvoi shows "—".
            /// </summary>
            public string DateEnvoiAffichee => DateEnvoi?.ToString("dd/MM/yyyy HH:mm") ?? "—";

            public event PropertyChangedEventHandler? PropertyChanged;

            private void OnPropertyChanged([CallerMemberName] string? name = null)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
