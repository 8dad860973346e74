/*
 * Single-field record carrying an AccessToken string; equality compares the token text.
 */
namespace PelneNo.Models.POJO;

public sealed record JwtToken(string AccessToken);
