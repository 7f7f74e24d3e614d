/// <summary>
/// One piece of text, held in English and in Spanish.
/// </summary>
public class RollLanguage {
	public string english;
	public string spanish;
}
