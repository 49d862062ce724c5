/*
 * Each method wraps one API route and turns the JSON reply into the nested DTO classes, read with
 * the web defaults of System.Net.Http.Json, so camelCase keys match the PascalCase properties.
 * Read calls use GetFromJsonAsync, which throws on any non-success status. Sign-in reads the body
 * whatever the status. Order and notification actions go through PostAccepteAsync, which reduces
 * every outcome to a bool. The base address is fixed when an instance is built, so
 * BRABEVEL_API_URL must be set before construction for it to take effect.
 */
using System.Net.Http;
using System.Net.Http.Json;

namespace WpfBrabevel.Services
{
    /// <summary>
    /// HTTP/JSON client of the marketplace API, at the address in BRABEVEL_API_URL or else
    /// http://localhost:5080/. The list and dashboard calls let their errors reach the caller, which
    /// catches them; the calls that change something answer a refusal or an unreachable server
    /// with false, since their callers catch nothing.
    /// </summary>
    public class ApiService
    {
        /// <summary>
        /// One client per ApiService instance, shared by every call. Routes are relative, so they
        /// resolve against BaseAddress, and that address needs its trailing slash: without it, the
        /// last path segment of the base would be replaced instead of extended.
        /// </summary>
        private readonly HttpClient _http;

        public ApiService()
        {
            // The environment variable is read only here; changing it later affects only instances
            // built afterwards.
            _http = new HttpClient
            {
                BaseAddress = new Uri(Environment.GetEnvironmentVariable("BRABEVEL_API_URL") ?? "http://localhost:5080/")
            };
        }

        // ── Connexion ─────────────────────────────────────────────

        /// <summary>
        /// A refused sign-in comes back as Success false with the server's message.
        /// </summary>
        public async Task<ConnexionDto> AuthenticateAsync(string email, string password)
        {
            // PostAsJsonAsync does not throw on a 401, so the body is read even for a refusal and
            // carries the server's message. A connection failure is not caught here and reaches
            // the caller.
            var reponse = await _http.PostAsJsonAsync("api/connexion", new { email, motDePasse = password });
            // A body of JSON null yields an empty ConnexionDto, whose Success is false.
            return await reponse.Content.ReadFromJsonAsync<ConnexionDto>() ?? new ConnexionDto();
        }

        public async Task<bool> IsVendeurAsync(int idUser)
        {
            try
            {
                // GetFromJsonAsync throws on a 404 for an unknown user, a server error or a body
                // that is not a boolean; all of these, like a network failure, end as false.
                return await _http.GetFromJsonAsync<bool>($"api/utilisateurs/{idUser}/vendeur");
            }
            catch (Exception) { return false; }
        }

        // ── Commandes ─────────────────────────────────────────────

        public async Task<List<CommandeDto>> GetCommandesAsync(int vendeurId) =>
            await _http.GetFromJsonAsync<List<CommandeDto>>($"api/vendeurs/{vendeurId}/commandes") ?? new();

        /// <summary>
        /// The body is null, sent as JSON null; only the id in the route matters.
        /// </summary>
        public Task<bool> EnvoyerCommandeAsync(int idCommande) =>
            PostAccepteAsync($"api/commandes/{idCommande}/envoyer", null);

        public Task<bool> MarquerLivreeAsync(int idCommande) =>
            PostAccepteAsync($"api/commandes/{idCommande}/livrer", null);

        /// <summary>
        /// Errors are left to the caller. A JSON null body yields null rather than an empty
        /// dashboard.
        /// </summary>
        public Task<DashboardDto?> GetDashboardAsync(int vendeurId) =>
            _http.GetFromJsonAsync<DashboardDto>($"api/vendeurs/{vendeurId}/dashboard");

        // ── Stock ─────────────────────────────────────────────────

        public async Task<List<ProduitDto>> GetProduitsAsync(int vendeurId) =>
            await _http.GetFromJsonAsync<List<ProduitDto>>($"api/vendeurs/{vendeurId}/produits") ?? new();

        /// <summary>
        /// On refusal, error is the server's text and heures the hours left when it is "Trop tôt";
        /// an unreachable server gives the exception's message.
        /// </summary>
        public async Task<(bool success, string? error, double heures)> ModifierStockAsync(int idProduit, int quantite, string raison)
        {
            try
            {
                var reponse = await _http.PutAsJsonAsync($"api/produits/{idProduit}/stock", new { quantite, raison });
                // Any 2xx counts as success; the other tuple members are then null and 0.
                if (reponse.IsSuccessStatusCode) return (true, null, 0);
                // A refusal whose body is not JSON makes this read throw, and the catch below
                // returns that exception's message instead.
                var refus = await reponse.Content.ReadFromJsonAsync<RefusDto>();
                // A body without heuresRestantes deserializes the property as 0. A null body also
                // ends at 0 through the null-conditional chain.
                return (false, refus?.Error, refus?.HeuresRestantes ?? 0);
            }
            catch (Exception ex) { return (false, ex.Message, 0); }
        }

        // ── Notifications ─────────────────────────────────────────

        public async Task<List<ClientDto>> GetClientsAsync() =>
            await _http.GetFromJsonAsync<List<ClientDto>>("api/clients") ?? new();

        /// <summary>
        /// The parameters are clientId then vendeurId, but the route puts the seller first;
        /// swapping the arguments asks for another seller's orders.
        /// </summary>
        public async Task<List<CommandeDto>> GetCommandesClientAsync(int clientId, int vendeurId) =>
            await _http.GetFromJsonAsync<List<CommandeDto>>($"api/vendeurs/{vendeurId}/clients/{clientId}/commandes") ?? new();

        public async Task<List<NotificationDto>> GetHistoriqueNotificationsAsync(int vendeurId) =>
            await _http.GetFromJsonAsync<List<NotificationDto>>($"api/vendeurs/{vendeurId}/notifications") ?? new();

        /// <summary>
        /// idCommande may be null for a notification tied to no order. The anonymous object is
        /// serialized with camelCase names (vendeurId, clientId, …).
        /// </summary>
        public Task<bool> EnvoyerNotificationAsync(int vendeurId, int clientId, int? idCommande, string objet, string message, string type) =>
            PostAccepteAsync("api/notifications", new { vendeurId, clientId, idCommande, objet, message, type });

        /// <summary>
        /// Only a 2xx status gives true. Any refusal status gives false, and so does any exception
        /// (refused connection, timeout), so callers never see a throw.
        /// </summary>
        private async Task<bool> PostAccepteAsync(string url, object? corps)
        {
            try
            {
                return (await _http.PostAsJsonAsync(url, corps)).IsSuccessStatusCode;
            }
            catch (Exception) { return false; }
        }

        // ── DTO ───────────────────────────────────────────────────

        public class ConnexionDto
        {
            /// <summary>
            /// Stays false when the reply lacks the key or has no body.
            /// </summary>
            public bool Success { get; set; }
            public string Message { get; set; } = "";
            public UtilisateurDto? Utilisateur { get; set; }
        }

        public class UtilisateurDto
        {
            public int IdUser { get; set; }
            public string? Prenom { get; set; }
            public string? Nom { get; set; }
            public string? Email { get; set; }
            public string? Uuid { get; set; }
        }

        public class CommandeDto
        {
            public int IdCommande { get; set; }
            public string? ClientNom { get; set; }
            public string? ClientPrenom { get; set; }
            public string? ProduitNom { get; set; }
            public string? Statut { get; set; }
            /// <summary>
            /// The three dates are nullable because an order not yet sent or delivered has no date
            /// for those steps.
            /// </summary>
            public DateTime? DateCommande { get; set; }
            public DateTime? DateEnvoi { get; set; }
            public DateTime? DateLivraison { get; set; }
        }

        public class DashboardDto
        {
            public bool Success { get; set; }
            public int CompteEnvoyees { get; set; }
            public int CompteAPreparer { get; set; }
            public int CompteUrgentes { get; set; }
            public decimal ChiffreAffaires { get; set; }
            /// <summary>
            /// Starts empty, so a reply that omits the key still gives an empty list.
            /// </summary>
            public List<CommandeDto> LivraisonsRecentes { get; set; } = new();
        }

        public class ProduitDto
        {
            public int IdProduit { get; set; }
            public string? Nom { get; set; }
            public string? Description { get; set; }
            public decimal Prix { get; set; }
            public int Quantite { get; set; }
            /// <summary>
            /// Null for a product whose stock was never changed.
            /// </summary>
            public DateTime? UpdatedAt { get; set; }
            public string? Raison { get; set; }
            public string? Image { get; set; }
        }

        public class ClientDto
        {
            public int IdUser { get; set; }
            public string? Prenom { get; set; }
            public string? Nom { get; set; }
        }

        public class NotificationDto
        {
            public string? Objet { get; set; }
            public string? Message { get; set; }
            /// <summary>
            /// Not nullable: a reply without the key gives DateTime.MinValue.
            /// </summary>
            public DateTime DateEnvoi { get; set; }
            public string DestinataireNom { get; set; } = "";
            public int? IdCommande { get; set; }
            public string? Type { get; set; }
        }

        /// <summary>
        /// Only the shape of a refused stock change. The keys error and heuresRestantes match these
        /// properties case-insensitively.
        /// </summary>
        private class RefusDto
        {
            public string? Error { get; set; }
            public double HeuresRestantes { get; set; }
        }
    }
}
