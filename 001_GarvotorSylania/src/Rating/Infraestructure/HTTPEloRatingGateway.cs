/*
 * Fetches the current player's Elo rating over HTTP. Find builds the endpoint from the user base
 * URL, issues a GET and maps the JSON body into a PlayerEloRating wrapped in Maybe. The response
 * classes mirror the JSON shape: a top-level "rating" object holding an integer "score".
 */
using Garvotor.Sylania.Authentication.Core.Infrastructure;
using Garvotor.Sylania.Rating.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using Newtonsoft.Json;
using UniRx;

namespace Garvotor.Sylania.Rating.Infraestructure {
  public class HTTPEloRatingGateway : EloRatingGateway {
    private readonly UrlResolver urlResolver;
    private readonly HttpGateway httpGateway;

    public HTTPEloRatingGateway(UrlResolver urlResolver, HttpGateway httpGateway) {
      this.urlResolver = urlResolver;
      this.httpGateway = httpGateway;
    }

    public IObservable<Maybe<PlayerEloRating>> Find() {
      var url = urlResolver.UserBaseUrl() + "/v1/elo-rating";
      // Deserializing inside Select means a malformed body surfaces as an error on the returned
      // observable, which then passes through RethrowInvalidSession.
      return httpGateway.Get(url)
        .Select(response => EloRatingResponse.Deserialize(response.Body).ToEloRating().ToMaybe())
        .RethrowInvalidSession();
    }
  }

  public class EloRatingResponse {
    [JsonProperty("rating")] public EloRatingResultResponse Rating;

    public static EloRatingResponse Deserialize(string body) {
      return JsonConvert.DeserializeObject<EloRatingResponse>(body);
    }

    public PlayerEloRating ToEloRating() {
      return Rating.ToPlayerEloRating();
    }
  }

  public class EloRatingResultResponse {
    [JsonProperty("score")] public int Score;

    public PlayerEloRating ToPlayerEloRating() {
      return new PlayerEloRating(Score);
    }
  }
}
