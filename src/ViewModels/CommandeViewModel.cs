/*
 * Loads one seller's orders from ApiService and splits them into three observable lists that a WPF
 * view can bind to: to prepare, in delivery, and delivered. The constructor creates the lists and
 * starts the load at once. EnvoyerCommandeAsync and MarquerLivreeAsync call the API for one order
 * and, on success, run the same load again, which clears and refills all three lists.
 * CommandeModel is the per-order item held in those lists, and its setters raise change
 * notifications. Errors and results are reported to the user through MessageBox.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using WpfBrabevel.Services;

namespace WpfBrabevel.ViewModels
{
    public class CommandeViewModel : INotifyPropertyChanged
    {
        private readonly ApiService _api;
        /// <summary>
        /// Fixed at construction; every load asks the API for this seller id's orders.
        /// </summary>
        private readonly int _vendeurId;

        public ObservableCollection<CommandeModel> CommandesApreparer { get; set; }
        public ObservableCollection<CommandeModel> CommandesEnLivraison { get; set; }
        public ObservableCollection<CommandeModel> CommandesLivrees { get; set; }
        /// <summary>
        /// The three collections are created once here, and this class only changes their contents
        /// afterwards, so bindings made to them keep working across reloads.
        /// </summary>
        public CommandeViewModel(int vendeurId)
        {
            _api = new ApiService();
            _vendeurId = vendeurId;

            CommandesApreparer = new ObservableCollection<CommandeModel>();
            CommandesEnLivraison = new ObservableCollection<CommandeModel>();
            CommandesLivrees = new ObservableCollection<CommandeModel>();

            // LoadCommandes is async void, so the constructor returns before any order arrives;
            // the lists start empty and fill in when the API call completes.
            LoadCommandes();
        }
        /// <summary>
        /// Any exception is caught and shown in a message box. If the API call itself throws, the
        /// lists keep their previous contents, because clearing happens only after the call
        /// returns.
        /// </summary>
        private async void LoadCommandes()
        {
            try
            {
                var commandes = await _api.GetCommandesAsync(_vendeurId);
                CommandesApreparer.Clear();
                CommandesEnLivraison.Clear();
                CommandesLivrees.Clear();

                foreach (var c in commandes)
                {
                    // Nulls from the API are replaced: names and product become "N/A", a missing
                    // status becomes "En attente", and a missing order date becomes the current
                    // local time.
                    var commande = new CommandeModel
                    {
                        IdCommande = c.IdCommande,

                        ClientNom = c.ClientNom ?? "N/A",
                        ClientPrenom = c.ClientPrenom ?? "N/A",

                        ProduitNom = c.ProduitNom ?? "N/A",
                        Statut = c.Statut ?? "En attente",

                        DateCommande = c.DateCommande ?? DateTime.Now,
                        DateEnvoi = c.DateEnvoi,
                        DateLivraison = c.DateLivraison
                    };

                    // Routing tests the raw API status, not the defaulted one, with exact
                    // case-sensitive matches. For example, "Expédiée" goes to the delivery list
                    // and "Terminée" to the delivered list, while a null status or any other
                    // string puts the order in none of the three lists.
                    if (c.Statut == "En attente" || c.Statut == "À préparer")
                        CommandesApreparer.Add(commande);
                    else if (c.Statut == "En livraison" || c.Statut == "Expédiée")
                        CommandesEnLivraison.Add(commande);
                    else if (c.Statut == "Livrée" || c.Statut == "Terminée")
                        CommandesLivrees.Add(commande);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Erreur : " + ex.Message, "Erreur");
            }
        }
        public async Task EnvoyerCommandeAsync(CommandeModel commande)
        {
            // A null order is ignored silently, with no API call and no message.
            if (commande == null) return;

            bool success = await _api.EnvoyerCommandeAsync(commande.IdCommande);

            // On failure only a message is shown and the lists are not reloaded.
            if (!success)
            {
                MessageBox.Show("Stock insuffisant ou erreur serveur !");
                return;
            }

            MessageBox.Show($"Commande #{commande.IdCommande} envoyée !");
            // LoadCommandes is not awaited, so this task completes before the lists are refreshed.
            LoadCommandes();
        }
        public async Task MarquerLivreeAsync(CommandeModel commande)
        {
            if (commande == null) return;

            bool success = await _api.MarquerLivreeAsync(commande.IdCommande);

            if (!success)
            {
                MessageBox.Show("Erreur lors de la mise à jour.");
                return;
            }

            MessageBox.Show($"Commande #{commande.IdCommande} livrée !");
            // The reload regroups every order from the server's current statuses; as after
            // sending, the returned task does not wait for it.
            LoadCommandes();
        }
        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged([CallerMemberName] string? name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
    /// <summary>
    /// One order as shown in the lists. The string setters store "" for null, so bound text never
    /// reads null.
    /// </summary>
    public class CommandeModel : INotifyPropertyChanged
    {
        private string _clientNom = "";
        private string _clientPrenom = "";
        private string _produitNom = "";
        private string _statut = "";

        public int IdCommande { get; set; } // Pas besoin de INotifyPropertyChanged si c'est un ID fixe

        public string ClientNom
        {
            get => _clientNom;
            set { _clientNom = value ?? ""; OnPropertyChanged(); }
        }

        public string ClientPrenom
        {
            get => _clientPrenom;
            set { _clientPrenom = value ?? ""; OnPropertyChanged(); }
        }
        /// <summary>
        /// Computed on each read as prénom, a space, then nom; two empty names give a single space.
        /// </summary>
        public string ClientComplet => $"{ClientPrenom} {ClientNom}";

        public string ProduitNom
        {
            get => _produitNom;
            set { _produitNom = value ?? ""; OnPropertyChanged(); }
        }
        public string Statut
        {
            get => _statut;
            set { _statut = value ?? ""; OnPropertyChanged(); }
        }

        private DateTime _dateCommande;
        public DateTime DateCommande
        {
            get => _dateCommande;
            set { _dateCommande = value; OnPropertyChanged(); }
        }

        private DateTime? _dateEnvoi;
        public DateTime? DateEnvoi
        {
            get => _dateEnvoi;
            set { _dateEnvoi = value; OnPropertyChanged(); }
        }

        private DateTime? _dateLivraison;
        public DateTime? DateLivraison
        {
            get => _dateLivraison;
            set { _dateLivraison = value; OnPropertyChanged(); }
        }
        public event PropertyChangedEventHandler? PropertyChanged;
        private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
