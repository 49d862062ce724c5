/*
 * Loads the seller's products into bindable ProduitStockModel rows and submits stock changes for
 * them. ModifierStockAsync first refuses a change within twelve hours of the product's last
 * update, then calls the API. It reports the server's own "too early" answer or any other error,
 * and reloads the whole list after a success. Each ProduitStockModel raises change notifications
 * for its edited fields and builds an image from its stored file name.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media.Imaging;
using WpfBrabevel.Services;

namespace WpfBrabevel.ViewModels;

public class StockViewModel : INotifyPropertyChanged
{
    private readonly ApiService _api;
    private readonly int _vendeurId;

    /// <summary>
    /// LoadProduitsAsync clears and refills this same instance, so views bound to it keep working.
    /// </summary>
    public ObservableCollection<ProduitStockModel> Produits { get; set; }

    public StockViewModel(int vendeurId)
    {
        _api = new ApiService();
        _vendeurId = vendeurId;
        Produits = new ObservableCollection<ProduitStockModel>();
        // Not awaited; a failed load leaves the list empty and shows the error.
        _ = LoadProduitsAsync();
    }

    private async Task LoadProduitsAsync()
    {
        try
        {
            var produits = await _api.GetProduitsAsync(_vendeurId);
            Produits.Clear();
            foreach (var p in produits)
            {
                // Null strings from the API become empty strings, and the price is converted to
                // double.
                Produits.Add(new ProduitStockModel
                {
                    IdProduit = p.IdProduit,
                    Nom = p.Nom ?? "",
                    Description= p.Description ?? "",
                    Prix = (double)p.Prix,
                    Quantite = p.Quantite,
                    UpdatedAt = p.UpdatedAt,
                    Raison = p.Raison ?? "",
                    Image = p.Image ?? ""
                });
            }
        }
        catch (Exception ex) { MessageBox.Show($"Erreur : {ex.Message}", "Erreur", MessageBoxButton.OK, MessageBoxImage.Error); }
    }

    public async Task ModifierStockAsync(ProduitStockModel produit)
    {
        if (produit == null) return;

        // Example: UpdatedAt 08:00 and now 15:30 gives a next allowed change at 20:00, so the
        // message shows 4.5h; with no UpdatedAt only the server decides.
        if (produit.UpdatedAt.HasValue)
        {
            var prochainesModif = produit.UpdatedAt.Value.AddHours(12);
            if (DateTime.Now < prochainesModif)
            {
                var heuresRestantes = (prochainesModif - DateTime.Now).TotalHours;
                MessageBox.Show(
                    $"Le stock de {produit.Nom} ne peut pas être mis à jour.\n" +
                    $"Veuillez attendre encore {heuresRestantes:F1}h avant la prochaine modification.",
                    "Mise à jour refusée",
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                return;
            }
        }

        // The API answers with a success flag, an error text and, for a refusal, the hours still
        // to wait.
        var (success, error, heures) = await _api.ModifierStockAsync(
            produit.IdProduit,
            produit.Quantite,
            produit.Raison
        );

        if (!success)
        {
            // Only this exact error text gets the wait message with the server's hours; any other
            // text is shown as a general error.
            if (error == "Trop tôt")
            {
                MessageBox.Show(
                    $"Le stock de {produit.Nom} ne peut pas être mis à jour.\n" +
                    $"Veuillez attendre encore {heures:F1}h avant la prochaine modification.",
                    "Mise à jour refusée",
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
            else
            {
                MessageBox.Show(
                    $"Erreur : {error}",
                    "Erreur",
                    MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
            return;
        }

        MessageBox.Show(
            "Stock de " + produit.Nom + " mis à jour avec succès !"
        );

        // The reload replaces every row with a new object, so UpdatedAt reflects the change the
        // server just recorded.
        await LoadProduitsAsync();
    }

    public event PropertyChangedEventHandler PropertyChanged;
    private void OnPropertyChanged([CallerMemberName] string name = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
}

public class ProduitStockModel : INotifyPropertyChanged
{
    public int IdProduit { get; set; }

    private string _nom = "";
    public string Nom
    {
        get => _nom;
        // Assigning null stores an empty string.
        set { _nom = value ?? ""; OnPropertyChanged(nameof(Nom)); }
    }

    private string _description = "";
    public string Description
    {
        get => _description;
        set { _description = value ?? ""; OnPropertyChanged(nameof(Description)); }
    }

    private double _prix;
    public double Prix
    {
        get => _prix;
        set { _prix = value; OnPropertyChanged(nameof(Prix)); }
    }

    private int _quantite;
    public int Quantite
    {
        get => _quantite;
        set { _quantite = value; OnPropertyChanged(nameof(Quantite)); }
    }

    /// <summary>
    /// Plain property without change notification; it is read by ModifierStockAsync's cooldown
    /// check.
    /// </summary>
    public DateTime? UpdatedAt { get; set; }

    private string _raison = "";
    public string Raison
    {
        get => _raison;
        set { _raison = value; OnPropertyChanged(nameof(Raison)); }
    }

    private string _image = "";
    public string Image 
    { 
        get => _image; 
        set 
        { 
            _image = value ?? ""; 
            OnPropertyChanged(nameof(Image));
            // ImageSource is computed from _image, so its change is raised as well.
            OnPropertyChanged(nameof(ImageSource)); 
        } 
    }
    private int _quantiteInitiale;
    public int QuantiteInitiale
    {
        get => _quantiteInitiale;
        set { _quantiteInitiale = value; OnPropertyChanged(nameof(QuantiteInitiale)); }
    }

    private int _tempQuantite;
    public int TempQuantite
    {
        get => _tempQuantite;
        set { _tempQuantite = value; OnPropertyChanged(nameof(TempQuantite)); }
    }

    /// <summary>
    /// A new BitmapImage is built on every read from the file name placed after a fixed absolute
    /// base address; it is null when the name is empty or building the image throws.
    /// </summary>
    public BitmapImage? ImageSource
    {
        get
        {
            if (string.IsNullOrEmpty(_image)) return null;
            try
            {
                return new BitmapImage(new Uri($"https://shop.example/Projet-Web/images/{_image}", UriKind.Absolute));
            }
            catch { return null; }
        }
    }

    public event PropertyChangedEventHandler? PropertyChanged;
    private void OnPropertyChanged([CallerMemberName] string? propertyName = null)
        => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
}
