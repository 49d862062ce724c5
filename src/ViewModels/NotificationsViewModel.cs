/*
 * Lets a seller pick a client, optionally one of that client's orders, write a subject and message
 * with a type, and send it as a notification through ApiService, while listing the notifications
 * the seller has already sent. The constructor loads clients and then history, and each change of
 * ClientSelectionne starts its own order fetch. A counter makes sure only the newest fetch fills
 * the order list. The send command is enabled only while FormulaireValide holds; a successful send
 * resets the form and reloads the history. Every API failure is shown in a message box rather than
 * thrown to the caller.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using WpfBrabevel.Services;

namespace WpfBrabevel.ViewModels;

internal class NotificationsViewModel : INotifyPropertyChanged
{
    private readonly ApiService _api;
    /// <summary>
    /// Seller id passed to every seller-scoped API call: order fetch, history fetch and send.
    /// </summary>
    private readonly int _vendeurId;
    // Raised by each order fetch; a fetch overtaken by a later client change adds nothing.
    private int _appelCommandes;

    public NotificationsViewModel(int vendeurId)
    {
        _api = new ApiService();
        _vendeurId = vendeurId;

        // The predicate is re-evaluated through RelayCommand's RequerySuggested hook, so the send
        // button follows form edits without any explicit raise here.
        EnvoyerNotificationCommand = new RelayCommand(
            async _ => await EnvoyerNotificationAsync(),
            _ => FormulaireValide());

        ReinitialiserCommand = new RelayCommand(_ => Reinitialiser());

        // Started without awaiting because a constructor cannot await; clients load before
        // history, and a failed load leaves that list empty and shows the error.
        _ = ChargerDonneesAsync();
    }

    // ── Listes ────────────────────────────────────────────────
    public ObservableCollection<ApiService.ClientDto> ListeClients { get; }
        = new();

    public ObservableCollection<ApiService.CommandeDto> ListeCommandes { get; }
        = new();

    public ObservableCollection<NotificationItemViewModel> NotificationsEnvoyees { get; }
        = new();

    // ── Sélections ────────────────────────────────────────────
    private ApiService.ClientDto? _clientSelectionne;
    public ApiService.ClientDto? ClientSelectionne
    {
        get => _clientSelectionne;
        // Any assignment, null included, empties the order list and starts a new fetch that is not
        // awaited; null stops after the clearing.
        set
        {
            _clientSelectionne = value;
            OnPropertyChanged();
            _ = ChargerCommandesClientAsync(value?.IdUser);
        }
    }

    private ApiService.CommandeDto? _commandeSelectionnee;
    public ApiService.CommandeDto? CommandeSelectionnee
    {
        get => _commandeSelectionnee;
        set { _commandeSelectionnee = value; OnPropertyChanged(); }
    }

    // ── Formulaire ────────────────────────────────────────────
    private string _objetNotification = string.Empty;
    public string ObjetNotification
    {
        get => _objetNotification;
        set { _objetNotification = value; OnPropertyChanged(); }
    }

    private string _messageNotification = string.Empty;
    public string MessageNotification
    {
        get => _messageNotification;
        set { _messageNotification = value; OnPropertyChanged(); }
    }

    /// <summary>
    /// Info starts true, matching the fallback that TypeSelectionne returns when the other three
    /// flags are false.
    /// </summary>
    private bool _typeInfo = true;
    public bool TypeInfo
    {
        get => _typeInfo;
        set { _typeInfo = value; OnPropertyChanged(); }
    }

    private bool _typeSucces;
    public bool TypeSucces
    {
        get => _typeSucces;
        set { _typeSucces = value; OnPropertyChanged(); }
    }

    private bool _typeAvertissement;
    public bool TypeAvertissement
    {
        get => _typeAvertissement;
        set { _typeAvertissement = value; OnPropertyChanged(); }
    }

    private bool _typeUrgent;
    public bool TypeUrgent
    {
        get => _typeUrgent;
        set { _typeUrgent = value; OnPropertyChanged(); }
    }

    /// <summary>
    /// Checked in a fixed priority: Succes, then Avertissement, then Urgent, else Info, whatever
    /// TypeInfo holds; e.g. TypeSucces false and TypeUrgent true gives "Urgent".
    /// </summary>
    private string TypeSelectionne => TypeSucces ? "Succes"
                                    : TypeAvertissement ? "Avertissement"
                                    : TypeUrgent ? "Urgent"
                                    : "Info";

    // ── Commandes ─────────────────────────────────────────────
    public ICommand EnvoyerNotificationCommand { get; }
    public ICommand ReinitialiserCommand { get; }

    // ── Data loaders ──────────────────────────────────────────

    private async Task ChargerDonneesAsync()
    {
        // History is requested only after the client load has finished or failed, since
        // ChargerClientsAsync catches its own errors.
        await ChargerClientsAsync();
        await ChargerHistoriqueAsync();
    }

    private async Task ChargerClientsAsync()
    {
        try
        {
            var clients = await _api.GetClientsAsync();
            // Clearing after the await keeps the current items in place if the request throws.
            ListeClients.Clear();
            foreach (var c in clients) ListeClients.Add(c);
        }
        catch (Exception ex) { MessageBox.Show($"Erreur : {ex.Message}", "Erreur", MessageBoxButton.OK, MessageBoxImage.Error); }
    }

    private async Task ChargerCommandesClientAsync(int? clientId)
    {
        // Example: picking client A takes call 1, picking B before A returns takes call 2; A's
        // result then sees 1 != 2 and is dropped.
        int appel = ++_appelCommandes;
        ListeCommandes.Clear();
        // Resetting the order here keeps an order from the previous client from being sent with
        // the new one.
        CommandeSelectionnee = null;
        if (clientId is null) return;

        try
        {
            var commandes = await _api.GetCommandesClientAsync(clientId.Value, _vendeurId);
            if (appel != _appelCommandes) return;
            foreach (var c in commandes) ListeCommandes.Add(c);
        }
        catch (Exception ex) { MessageBox.Show($"Erreur : {ex.Message}", "Erreur", MessageBoxButton.OK, MessageBoxImage.Error); }
    }

    private async Task ChargerHistoriqueAsync()
    {
        try
        {
            var historique = await _api.GetHistoriqueNotificationsAsync(_vendeurId);
            NotificationsEnvoyees.Clear();
            foreach (var n in historique)
                NotificationsEnvoyees.Add(new NotificationItemViewModel(n));
        }
        catch (Exception ex) { MessageBox.Show($"Erreur : {ex.Message}", "Erreur", MessageBoxButton.OK, MessageBoxImage.Error); }
    }

    /// <summary>
    /// ClientSelectionne! relies on FormulaireValide having passed through CanExecute; with no
    /// order chosen, a null order id is sent, and subject and message go out trimmed.
    /// </summary>
    private async Task EnvoyerNotificationAsync()
    {
        try
        {
            bool ok = await _api.EnvoyerNotificationAsync(
                _vendeurId,
                ClientSelectionne!.IdUser,
                CommandeSelectionnee?.IdCommande,
                ObjetNotification.Trim(),
                MessageNotification.Trim(),
                TypeSelectionne);

            // On a false result the form is left filled so the seller can send again.
            if (!ok)
            {
                MessageBox.Show("Erreur lors de l'envoi.", "Erreur",
                    MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // Reinitialiser also clears the client, which empties the order list before the
            // history is reloaded.
            Reinitialiser();
            await ChargerHistoriqueAsync();
            MessageBox.Show("Notification envoyée avec succès !", "Succès",
                MessageBoxButton.OK, MessageBoxImage.Information);
        }
        catch (Exception ex)
        {
            MessageBox.Show($"Erreur : {ex.Message}", "Erreur",
                MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }

    /// <summary>
    /// Whitespace-only text counts as empty; choosing an order is optional.
    /// </summary>
    private bool FormulaireValide() =>
        ClientSelectionne != null &&
        !string.IsNullOrWhiteSpace(ObjetNotification) &&
        !string.IsNullOrWhiteSpace(MessageNotification);

    /// <summary>
    /// Setting ClientSelectionne to null runs ChargerCommandesClientAsync(null), which raises the
    /// counter so any order fetch still in flight is discarded.
    /// </summary>
    private void Reinitialiser()
    {
        ClientSelectionne = null;
        CommandeSelectionnee = null;
        ObjetNotification = string.Empty;
        MessageNotification = string.Empty;
        TypeInfo = true;
        TypeSucces = false;
        TypeAvertissement = false;
        TypeUrgent = false;
    }

    // ── INotifyPropertyChanged ────────────────────────────────
    public event PropertyChangedEventHandler? PropertyChanged;
    private void OnPropertyChanged([CallerMemberName] string? name = null) =>
        PropertyChanged?.Invoke(this, new(name));
}
