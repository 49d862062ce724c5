// Stand-in for the marketplace web API, which can't be had here: a minimal ASP.NET Core program
// answering the routes that src/Services/ApiService.cs calls. Its state lives in memory, loaded at
// start from seed.json beside it, and nothing is written back: each start begins from the seed.
// Times in the seed are hours before the start, so the sample data keeps its age whatever the day.
using System.Text.Json;

Backend.Construire(args).Run();

public static class Backend
{
    static readonly string[] APreparer = { "En attente", "À préparer" };
    static readonly string[] EnLivraison = { "En livraison", "Expédiée" };
    static readonly string[] Envoyees = { "En livraison", "Expédiée", "Livrée", "Terminée" };

    /// <summary>
    /// Listens on http://localhost:5080 unless --urls (or ASPNETCORE_URLS) names another address.
    /// </summary>
    public static WebApplication Construire(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        if (builder.Configuration["urls"] is null) builder.WebHost.UseUrls("http://localhost:5080");
        var app = builder.Build();
        var etat = Etat.Charger(Path.Combine(AppContext.BaseDirectory, "seed.json"));

        // ── Connexion ─────────────────────────────────────────────
        app.MapPost("/api/connexion", (Identifiants i) =>
        {
            var u = etat.Utilisateurs.FirstOrDefault(u =>
                string.Equals(u.Email, i.Email, StringComparison.OrdinalIgnoreCase) && u.MotDePasse == i.MotDePasse);
            return u is null
                ? Results.Json(new { success = false, message = "Email ou mot de passe incorrect." }, statusCode: 401)
                : Results.Ok(new { success = true, message = "", utilisateur = new { idUser = u.Id, u.Prenom, u.Nom, u.Email, u.Uuid } });
        });

        app.MapGet("/api/utilisateurs/{id:int}/vendeur", (int id) =>
            etat.Utilisateur(id) is { } u ? Results.Ok(u.Role == "vendeur") : Results.NotFound());

        // ── Commandes ─────────────────────────────────────────────
        app.MapGet("/api/vendeurs/{id:int}/commandes", (int id) =>
            etat.CommandesDuVendeur(id).Select(etat.VersDto));

        app.MapPost("/api/commandes/{id:int}/envoyer", (int id) =>
        {
            var c = etat.Commandes.FirstOrDefault(c => c.Id == id);
            if (c is null) return Results.NotFound(new { error = "Commande introuvable" });
            if (!APreparer.Contains(c.Statut)) return Results.Conflict(new { error = "Commande déjà envoyée" });
            var p = etat.Produit(c.ProduitId)!;
            if (p.Stock < c.Quantite) return Results.Conflict(new { error = "Stock insuffisant" });
            p.Stock -= c.Quantite;
            c.Statut = "En livraison";
            c.DateEnvoi = DateTime.Now;
            return Results.Ok(etat.VersDto(c));
        });

        app.MapPost("/api/commandes/{id:int}/livrer", (int id) =>
        {
            var c = etat.Commandes.FirstOrDefault(c => c.Id == id);
            if (c is null) return Results.NotFound(new { error = "Commande introuvable" });
            if (!EnLivraison.Contains(c.Statut)) return Results.Conflict(new { error = "Commande pas en livraison" });
            c.Statut = "Livrée";
            c.DateLivraison = DateTime.Now;
            return Results.Ok(etat.VersDto(c));
        });

        app.MapGet("/api/vendeurs/{id:int}/dashboard", (int id) =>
        {
            var commandes = etat.CommandesDuVendeur(id).ToList();
            var aPreparer = commandes.Where(c => APreparer.Contains(c.Statut)).ToList();
            var envoyees = commandes.Where(c => Envoyees.Contains(c.Statut)).ToList();
            return new
            {
                success = true,
                compteEnvoyees = commandes.Count(c => EnLivraison.Contains(c.Statut)),
                compteAPreparer = aPreparer.Count,
                compteUrgentes = aPreparer.Count(c => c.DateCommande < DateTime.Now.AddHours(-48)),
                chiffreAffaires = envoyees.Sum(c => etat.Produit(c.ProduitId)!.Prix * c.Quantite),
                livraisonsRecentes = envoyees.OrderByDescending(c => c.DateEnvoi).Take(5).Select(etat.VersDto)
            };
        });

        // ── Stock ─────────────────────────────────────────────────
        app.MapGet("/api/vendeurs/{id:int}/produits", (int id) =>
            etat.Produits.Where(p => p.VendeurId == id).Select(p => new
            {
                idProduit = p.Id, p.Nom, p.Description, p.Prix, quantite = p.Stock,
                updatedAt = p.ModifieLe, p.Raison, p.Image
            }));

        app.MapPut("/api/produits/{id:int}/stock", (int id, ChangementStock changement) =>
        {
            var p = etat.Produit(id);
            if (p is null) return Results.NotFound(new { error = "Produit introuvable" });
            if (changement.Quantite < 0) return Results.BadRequest(new { error = "Quantité invalide" });
            if (p.ModifieLe?.AddHours(12) is { } prochaine && DateTime.Now < prochaine)
                return Results.Json(new { error = "Trop tôt", heuresRestantes = (prochaine - DateTime.Now).TotalHours }, statusCode: 429);
            p.Stock = changement.Quantite;
            p.Raison = changement.Raison ?? "";
            p.ModifieLe = DateTime.Now;
            return Results.Ok();
        });

        // ── Notifications ─────────────────────────────────────────
        app.MapGet("/api/clients", () =>
            etat.Utilisateurs.Where(u => u.Role == "client").Select(u => new { idUser = u.Id, u.Prenom, u.Nom }));

        app.MapGet("/api/vendeurs/{id:int}/clients/{clientId:int}/commandes", (int id, int clientId) =>
            etat.CommandesDuVendeur(id).Where(c => c.ClientId == clientId).Select(etat.VersDto));

        app.MapGet("/api/vendeurs/{id:int}/notifications", (int id) =>
            etat.Notifications.Where(n => n.VendeurId == id).OrderByDescending(n => n.DateEnvoi).Select(n => new
            {
                n.Objet, n.Message, n.DateEnvoi, n.IdCommande, n.Type,
                destinataireNom = etat.Utilisateur(n.ClientId) is { } u ? $"{u.Prenom} {u.Nom}" : ""
            }));

        app.MapPost("/api/notifications", (Notification n) =>
        {
            if (etat.Utilisateur(n.ClientId)?.Role != "client") return Results.BadRequest(new { error = "Client inconnu" });
            if (string.IsNullOrWhiteSpace(n.Objet) || string.IsNullOrWhiteSpace(n.Message))
                return Results.BadRequest(new { error = "Objet et message obligatoires" });
            if (n.IdCommande is int idCommande &&
                !etat.CommandesDuVendeur(n.VendeurId).Any(c => c.Id == idCommande && c.ClientId == n.ClientId))
                return Results.BadRequest(new { error = "Commande inconnue pour ce client" });
            n.DateEnvoi = DateTime.Now;
            etat.Notifications.Add(n);
            return Results.Ok();
        });

        return app;
    }
}

record Identifiants(string Email, string MotDePasse);

record ChangementStock(int Quantite, string? Raison);

class Utilisateur
{
    public int Id { get; set; }
    public string Email { get; set; } = "";
    public string MotDePasse { get; set; } = "";
    public string Prenom { get; set; } = "";
    public string Nom { get; set; } = "";
    public string Uuid { get; set; } = "";
    public string Role { get; set; } = "";
}

class Produit
{
    public int Id { get; set; }
    public int VendeurId { get; set; }
    public string Nom { get; set; } = "";
    public string Description { get; set; } = "";
    public decimal Prix { get; set; }
    public int Stock { get; set; }
    public string Image { get; set; } = "";
    public string Raison { get; set; } = "";
    public double? ModifieIlYaHeures { get; set; }
    public DateTime? ModifieLe { get; set; }
}

class Commande
{
    public int Id { get; set; }
    public int ClientId { get; set; }
    public int ProduitId { get; set; }
    public int Quantite { get; set; }
    public string Statut { get; set; } = "";
    public double CommandeIlYaHeures { get; set; }
    public double? EnvoiIlYaHeures { get; set; }
    public double? LivraisonIlYaHeures { get; set; }
    public DateTime DateCommande { get; set; }
    public DateTime? DateEnvoi { get; set; }
    public DateTime? DateLivraison { get; set; }
}

class Notification
{
    public int VendeurId { get; set; }
    public int ClientId { get; set; }
    public int? IdCommande { get; set; }
    public string Objet { get; set; } = "";
    public string Message { get; set; } = "";
    public string Type { get; set; } = "Info";
    public double IlYaHeures { get; set; }
    public DateTime DateEnvoi { get; set; }
}

class Etat
{
    public List<Utilisateur> Utilisateurs { get; set; } = new();
    public List<Produit> Produits { get; set; } = new();
    public List<Commande> Commandes { get; set; } = new();
    public List<Notification> Notifications { get; set; } = new();

    public static Etat Charger(string chemin)
    {
        var etat = JsonSerializer.Deserialize<Etat>(File.ReadAllText(chemin), new JsonSerializerOptions(JsonSerializerDefaults.Web))!;
        var depart = DateTime.Now;
        DateTime? IlYa(double? heures) => heures is null ? null : depart.AddHours(-heures.Value);
        foreach (var p in etat.Produits) p.ModifieLe = IlYa(p.ModifieIlYaHeures);
        foreach (var c in etat.Commandes)
        {
            c.DateCommande = depart.AddHours(-c.CommandeIlYaHeures);
            c.DateEnvoi = IlYa(c.EnvoiIlYaHeures);
            c.DateLivraison = IlYa(c.LivraisonIlYaHeures);
        }
        foreach (var n in etat.Notifications) n.DateEnvoi = depart.AddHours(-n.IlYaHeures);
        return etat;
    }

    public Utilisateur? Utilisateur(int id) => Utilisateurs.FirstOrDefault(u => u.Id == id);

    public Produit? Produit(int id) => Produits.FirstOrDefault(p => p.Id == id);

    /// <summary>
    /// A seller's orders are the orders of that seller's products.
    /// </summary>
    public IEnumerable<Commande> CommandesDuVendeur(int vendeurId) =>
        Commandes.Where(c => Produit(c.ProduitId)?.VendeurId == vendeurId);

    public object VersDto(Commande c) => new
    {
        idCommande = c.Id,
        clientNom = Utilisateur(c.ClientId)?.Nom,
        clientPrenom = Utilisateur(c.ClientId)?.Prenom,
        produitNom = Produit(c.ProduitId)?.Nom,
        c.Statut, c.DateCommande, c.DateEnvoi, c.DateLivraison
    };
}
