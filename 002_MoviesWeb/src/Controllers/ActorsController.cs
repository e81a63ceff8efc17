/*
 * An MVC controller that lists, shows, creates, edits and deletes actors held in one static
 * in-memory list shared by every request and controller instance. Each action finds its actor by
 * Id with SingleOrDefault, and a missing actor usually leads to a redirect to Index with a message
 * in TempData. The POST actions check ModelState before touching the list, and only Create takes a
 * lock while changing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using System.Web.UI.WebControls;
using Movies.Web.Models;

namespace Movies.Web.Controllers
{
    public class ActorsController : Controller
    {
        //
        // GET: /Actors/

        protected static IList<Actor> _dbActors = MvcApplication.Actors;

        public ActorsController(){}

        public ActionResult Index()
        {
            // ToList copies the actors into a new list, so the view gets a snapshot rather than
            // the shared list itself.
            var model = _dbActors.ToList();
            return View(model);
        }

        //
        // GET: /Actors/Details/5

        public ActionResult Details(int id)
        {
            Actor actorResult;
            // SingleOrDefault gives null when no Id matches and throws if two actors share the Id;
            // a throw here is not caught.
            actorResult = _dbActors.Where(x => x.Id == id).SingleOrDefault();
            if(actorResult == null)
            {
                // TempData keeps the message through the redirect, so the Index view can show it
                // on the next request.
                TempData["errorMessage"] = "Could not find record, please select from the list below";
                return RedirectToAction("index");
            }
            return View(actorResult);
        }

        //
        // GET: /Actors/Create

        public ActionResult Create()
        {
            return View();
        } 

        //
        // POST: /Actors/Create

        [HttpPost]
        public ActionResult Create(Actor model)
        {
            if (!ModelState.IsValid)
            {
                // Returns the form with no model; the posted values are still shown from
                // ModelState.
                return View();
            }

            try {
                lock (_dbActors)
                {
                    // Takes the next Id after the largest one, e.g. with Ids 1 and 2 the new actor
                    // gets 3, and an empty list starts at 1; the lock keeps two concurrent creates
                    // from taking the same Id.
                    model.Id = _dbActors.Any() ? _dbActors.Max(x => x.Id) + 1 : 1;
                    _dbActors.Add(model);
                }
                return RedirectToAction("Index");
            } catch {
                return View();
            }
        }
        
        //
        // GET: /Actors/Edit/5
 
        public ActionResult Edit(int id)
        {
            Actor actorResult;
            actorResult = _dbActors.Where(x => x.Id == id).SingleOrDefault();
            if(actorResult == null)
            {
                // Unlike Details, this sets a message and still renders the view, with a null
                // model.
                ViewBag.ErrorMessage = "The actor must be contained within the list, please select and try again";
            }
            return View(actorResult);
        }

        //
        // POST: /Actors/Edit/5

        [HttpPost]
        public ActionResult Edit(int id, Actor model)
        {   
            if (!ModelState.IsValid)
            {
                return View(model);
            }
            try
            {
                // The Id comes from the route, not the form, so whatever Id the posted model
                // carries is ignored.
                var actorToUpdate = _dbActors.Where(x => x.Id == id).SingleOrDefault();
                if(actorToUpdate == null)
                {
                    TempData["errorMessage"] = "The actor is not valid, please select a valid actor from the list";
                    return RedirectToAction("index");
                }
                // Copies the fields onto the object stored in the list, so the change is seen by
                // every later request without any save step.
                actorToUpdate.FirstName = model.FirstName;
                actorToUpdate.LastName = model.LastName;
                actorToUpdate.DateOfBirth = model.DateOfBirth;
                return RedirectToAction("Index");
            }
            catch
            {
                return View(model);
            }
        }

        //
        // GET: /Actors/Delete/5
 
        public ActionResult Delete(int id)
        {
            Actor actorResult;
            actorResult = _dbActors.Where (x => x.Id == id).SingleOrDefault();
            if (actorResult == null)
            {
                TempData["errorMessage"] = "The actor could be located, please find the correct actor and try again";
                return RedirectToAction("index");
            }
            return View(actorResult);
        }

        //
        // POST: /Actors/Delete/5

        [HttpPost]
        public ActionResult Delete(int id, Actor model)
        {
            try
            {
                var actorToDelete = _dbActors.Where(x => x.Id == id).SingleOrDefault();
                if (actorToDelete == null)
                {
                    // Sets a message but does not return, so the code goes on to the removal and
                    // the redirect.
                    TempData["errorMessage"] = "The actor could not be found, the record might of already been purged";
                }
                _dbActors.Remove(actorToDelete);
                return RedirectToAction("Index");
            }
            catch
            {
                return View();
            }
        }
    }
}
