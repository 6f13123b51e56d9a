/*
 * Holds the poster Image, the MoviePoster on the item root, and the running poster coroutine for
 * one reused list item. CollectViews finds the first two after the base class collects its views.
 */
using frame8.Logic.Misc.Visual.UI.ScrollRectItemsAdapter;
using frame8.Logic.Misc.Other.Extensions;
using UnityEngine.UI;

public class MovieItemViewsHolder : BaseItemViewsHolder
{      
	public Image movieImg;
    public MoviePoster moviePoster;
    public UnityEngine.Coroutine posterLoad;
	public override void CollectViews()
	{
		base.CollectViews();

		root.GetComponentAtPath("MovieImg", out movieImg);
        moviePoster = root.GetComponent<MoviePoster>();
    }
	
}
