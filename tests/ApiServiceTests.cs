/*
 * Each xUnit test gets a new instance of the class: InitializeAsync runs before it and
 * DisposeAsync after it, so changes made by one test never reach another. The tests call
 * ApiService only and check its results against the seeded data. They cover sign-in, the order
 * status steps with their stock effect, the dashboard counts, the 12-hour stock limit,
 * notification checks and an unreachable server.
 */
using Microsoft.AspNetCore.Builder;
using WpfBrabevel.Services;
using Xunit;

namespace WpfBrabevel.Tests;

/// <summary>
/// Each test starts the backend stand-in in-process on a free loopback port, fresh from its seed,
/// and points ApiService at it through BRABEVEL_API_URL, as the app is pointed at the real API.
/// Seller 1 sells products 1 to 3; orders 1 and 2 are to prepare (1 urgent, 2 short of stock),
/// 3 is in delivery and 4 delivered; order 5 is seller 2's.
/// </summary>
public class ApiServiceTests : IAsyncLifetime
{
    private WebApplication _backend = null!;
    private ApiService _api = null!;

    public async Task InitializeAsync()
    {
        // Port 0 lets the system choose a free port. Passing --urls sets the urls setting, so
        // Construire skips its fixed 5080 default. The log level keeps test output quiet.
        _backend = Backend.Construire(new[] { "--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning" });
        await _backend.StartAsync();
        // Read after StartAsync, when the bound port is known. The slash keeps the relative routes
        // under the base address. The variable must be set before ApiService is built, since its
        // constructor reads it.
        Environment.SetEnvironmentVariable("BRABEVEL_API_URL", _backend.Urls.First() + "/");
        _api = new ApiService();
    }

    public async Task DisposeAsync() => await _backend.DisposeAsync();

    [Fact]
    public async Task Connexion_du_vendeur_acceptee_mot_de_passe_faux_et_client_refuses()
    {
        var vendeur = await _api.AuthenticateAsync("camille.martin@exemple.fr", "vendeur123");
        Assert.True(vendeur.Success);
        Assert.Equal(("Camille", "Martin"), (vendeur.Utilisateur!.Prenom, vendeur.Utilisateur.Nom));
        Assert.True(await _api.IsVendeurAsync(vendeur.Utilisateur.IdUser));

        var refus = await _api.AuthenticateAsync("camille.martin@exemple.fr", "vendeur124");
        Assert.False(refus.Success);
        Assert.Equal("Email ou mot de passe incorrect.", refus.Message);

        var client = await _api.AuthenticateAsync("lea.bernard@exemple.fr", "client123");
        Assert.True(client.Success);
        Assert.False(await _api.IsVendeurAsync(client.Utilisateur!.IdUser));
    }

    [Fact]
    public async Task Envoyer_met_la_commande_en_livraison_et_baisse_le_stock_une_seule_fois()
    {
        // Order 5 is missing because it belongs to seller 2.
        Assert.Equal(new[] { 1, 2, 3, 4 }, (await _api.GetCommandesAsync(1)).Select(c => c.IdCommande));

        Assert.True(await _api.EnvoyerCommandeAsync(1));
        var envoyee = (await _api.GetCommandesAsync(1)).Single(c => c.IdCommande == 1);
        Assert.Equal("En livraison", envoyee.Statut);
        Assert.NotNull(envoyee.DateEnvoi);
        Assert.Equal(3, (await _api.GetProduitsAsync(1)).Single(p => p.IdProduit == 1).Quantite);

        // The second send is refused because the order is no longer waiting to be prepared, so the
        // stock is not lowered twice.
        Assert.False(await _api.EnvoyerCommandeAsync(1));
        Assert.Equal(3, (await _api.GetProduitsAsync(1)).Single(p => p.IdProduit == 1).Quantite);
    }

    [Fact]
    public async Task Envoi_refuse_quand_le_stock_manque()
    {
        // Order 2 needs more than the one unit of product 2 in stock. The refusal changes neither
        // the status nor the stock.
        Assert.False(await _api.EnvoyerCommandeAsync(2));
        Assert.Equal("En attente", (await _api.GetCommandesAsync(1)).Single(c => c.IdCommande == 2).Statut);
        Assert.Equal(1, (await _api.GetProduitsAsync(1)).Single(p => p.IdProduit == 2).Quantite);
    }

    [Fact]
    public async Task Seule_une_commande_en_livraison_peut_etre_marquee_livree()
    {
        // Order 1 is still waiting to be prepared, not in delivery, so it cannot be marked
        // delivered.
        Assert.False(await _api.MarquerLivreeAsync(1));
        Assert.True(await _api.MarquerLivreeAsync(3));

        var commandes = await _api.GetCommandesAsync(1);
        Assert.Equal("À préparer", commandes.Single(c => c.IdCommande == 1).Statut);
        var livree = commandes.Single(c => c.IdCommande == 3);
        Assert.Equal("Livrée", livree.Statut);
        Assert.NotNull(livree.DateLivraison);
    }

    [Fact]
    public async Task Le_tableau_de_bord_suit_les_envois()
    {
        var avant = (await _api.GetDashboardAsync(1))!;
        Assert.True(avant.Success);
        // CompteEnvoyees counts only orders in delivery, so delivered order 4 is left out. The
        // revenue 42.90 covers orders 3 and 4 together.
        Assert.Equal((2, 1, 1, 42.90m), (avant.CompteAPreparer, avant.CompteUrgentes, avant.CompteEnvoyees, avant.ChiffreAffaires));
        Assert.Equal(new[] { 3, 4 }, avant.LivraisonsRecentes.Select(c => c.IdCommande));

        await _api.EnvoyerCommandeAsync(1);

        var apres = (await _api.GetDashboardAsync(1))!;
        // Sending order 1, the urgent one, gives 2−1 to prepare, 0 urgent and 1+1 in delivery.
        // Revenue rises by 112.70 − 42.90 = 69.80, which is order 1's price times quantity.
        Assert.Equal((1, 0, 2, 112.70m), (apres.CompteAPreparer, apres.CompteUrgentes, apres.CompteEnvoyees, apres.ChiffreAffaires));
        // Order 1 comes first because its send date is the newest.
        Assert.Equal(new[] { 1, 3, 4 }, apres.LivraisonsRecentes.Select(c => c.IdCommande));
    }

    [Fact]
    public async Task Stock_modifie_puis_refuse_trop_tot_dans_les_12_heures()
    {
        // The 0d makes the expected tuple's third member a double, matching heures.
        Assert.Equal((true, null, 0d), await _api.ModifierStockAsync(3, 15, "Inventaire"));
        var produit = (await _api.GetProduitsAsync(1)).Single(p => p.IdProduit == 3);
        Assert.Equal((15, "Inventaire"), (produit.Quantite, produit.Raison));
        Assert.NotNull(produit.UpdatedAt);

        var (success, error, heures) = await _api.ModifierStockAsync(3, 10, "Recompte");
        Assert.False(success);
        Assert.Equal("Trop tôt", error);
        // The limit is 12 hours and only moments pass between the two calls, so the hours left
        // fall just under 12.
        Assert.InRange(heures, 11.9, 12);
        Assert.Equal(15, (await _api.GetProduitsAsync(1)).Single(p => p.IdProduit == 3).Quantite);
    }

    [Fact]
    public async Task Stock_refuse_pour_une_quantite_negative_ou_un_produit_inconnu()
    {
        // Neither refusal carries heuresRestantes, so the hours come back as 0.
        Assert.Equal((false, "Quantité invalide", 0d), await _api.ModifierStockAsync(1, -1, ""));
        Assert.Equal((false, "Produit introuvable", 0d), await _api.ModifierStockAsync(99, 1, ""));
    }

    [Fact]
    public async Task Les_commandes_d_un_client_sont_filtrees_par_vendeur()
    {
        Assert.Equal(new[] { 3, 4 }, (await _api.GetClientsAsync()).Select(c => c.IdUser));
        // Client 3 has orders 1 and 3 with seller 1 and order 5 with seller 2. The arguments are
        // clientId first.
        Assert.Equal(new[] { 1, 3 }, (await _api.GetCommandesClientAsync(3, 1)).Select(c => c.IdCommande));
        Assert.Equal(new[] { 5 }, (await _api.GetCommandesClientAsync(3, 2)).Select(c => c.IdCommande));
    }

    [Fact]
    public async Task Une_notification_envoyee_parait_en_tete_de_l_historique()
    {
        Assert.True(await _api.EnvoyerNotificationAsync(1, 3, 1, "Préparation", "Votre commande part demain.", "Urgent"));

        var historique = await _api.GetHistoriqueNotificationsAsync(1);
        // One seeded notification plus the new one. The history is sorted newest first, and the
        // new one is stamped with the current time.
        Assert.Equal(2, historique.Count);
        var n = historique[0];
        Assert.Equal(("Préparation", "Léa Bernard", 1, "Urgent"), (n.Objet, n.DestinataireNom, n.IdCommande, n.Type));
    }

    [Fact]
    public async Task Notification_refusee_sans_objet_ou_pour_la_commande_d_un_autre_client()
    {
        // A blank subject fails the whitespace check even though it is not empty.
        Assert.False(await _api.EnvoyerNotificationAsync(1, 3, null, " ", "Votre commande part demain.", "Info"));
        // Order 2 belongs to another client, so it cannot be attached to a notification for client
        // 3.
        Assert.False(await _api.EnvoyerNotificationAsync(1, 3, 2, "Préparation", "Votre commande part demain.", "Info"));
        Assert.Single(await _api.GetHistoriqueNotificationsAsync(1));
    }

    [Fact]
    public async Task Serveur_injoignable_les_actions_repondent_false_sans_exception()
    {
        // Stopping closes the listener, so the calls below hit a connection error, which each of
        // them turns into false. DisposeAsync still runs after the test.
        await _backend.StopAsync();

        Assert.False(await _api.IsVendeurAsync(1));
        Assert.False(await _api.EnvoyerCommandeAsync(1));
        Assert.False((await _api.ModifierStockAsync(3, 1, "")).success);
    }
}
