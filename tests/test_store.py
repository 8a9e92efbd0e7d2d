# Drives the started store over HTTP as a browser does, one cookie jar a user, on a fresh database.
# Prints "N passed, N failed" and exits non-zero on a failure.
import http.cookiejar, os, sqlite3, sys, traceback, urllib.parse, urllib.request

BASE = "http://127.0.0.1:" + os.environ.get("PORT", "8090")
tests = []


def test(function):
    tests.append(function)
    return function


class Browser:
    def __init__(self):
        self.opener = urllib.request.build_opener(urllib.request.HTTPCookieProcessor(http.cookiejar.CookieJar()))

    def get(self, path, **query):
        return self.open(path + ("?" + urllib.parse.urlencode(query) if query else ""))

    def post(self, path, **fields):
        return self.open(path, urllib.parse.urlencode(fields).encode())

    def open(self, path, data=None, headers={}):
        """Follows redirects; returns the final path and the page."""
        with self.opener.open(urllib.request.Request(BASE + path, data, headers), timeout=300) as response:
            return urllib.parse.urlsplit(response.geturl()).path, response.read().decode()


admin = Browser()


def multipart(fields, filename, content):
    parts = [b'--b\r\nContent-Disposition: form-data; name="%s"\r\n\r\n%s\r\n' % (k.encode(), v.encode()) for k, v in fields.items()]
    parts.append(b'--b\r\nContent-Disposition: form-data; name="file"; filename="%s"\r\n\r\n%s\r\n--b--\r\n' % (filename.encode(), content))
    return b"".join(parts)


def add_product(name, category, price, image):
    data = multipart({"name": name, "category": category, "price": price, "specification": name + " spec"}, image, b"png " + name.encode())
    return admin.open("/Admin/add", data, {"Content-Type": "multipart/form-data; boundary=b"})


def product_id(name):
    page = admin.get("/Admin/update")[1]
    return page.split('">' + name + "<")[0].rsplit("pId=", 1)[1]


@test
def admin_pages_need_an_admin_but_the_first_may_sign_up():
    stranger = Browser()
    assert stranger.post("/Admin/add_category", category_name="Lenovo")[0] == "/Home/login"
    stranger.post("/Admin/signup1", fname="Root", lname="root1", email="root@x.org", password="pw")
    assert stranger.post("/Admin/signup1", fname="Eve", lname="eve1", email="eve@x.org", password="pw")[0] == "/Home/login"
    assert admin.post("/Home/login1", email="root@x.org", password="pw")[0] == "/Admin"
    assert "Lenovo" not in admin.get("/Admin/v_category")[1]


@test
def added_category_shows_in_front_page_menu():
    admin.get("/Admin/add_category", category_name="Hp")
    admin.post("/Admin/add_category", category_name="Dell")
    path, page = Browser().get("/")
    assert "/Laptop/index1?category_name=Dell" in page, page


@test
def store_pages_open():
    for page, text in [("Index", "Laptop store"), ("index", "Laptop store"), ("about", "About"), ("polices", "Policies"), ("products", "Products")]:
        assert text in Browser().get("/Home/" + page)[1], page


@test
def added_product_shows_in_its_category_with_image():
    assert add_product("HP15", "Hp", "500", "hp15.png")[0] == "/Admin"
    add_product("XPS13", "Dell", "900", "photos/xps13.png")
    assert "get_record1?name=XPS13" in Browser().get("/Laptop/index1", category_name="Dell")[1]
    page = Browser().get("/Laptop/get_record1", name="XPS13")[1]
    assert '<img src="/images/xps13.png"' in page and "XPS13 spec" in page and "Rating: 0" in page, page
    assert Browser().get("/images/xps13.png")[1] == "png XPS13"


@test
def front_pages_list_their_products():
    for path in ["/Laptop/index", "/Laptop/hp"]:
        page = Browser().get(path)[1]
        assert "HP15" in page and "XPS13" not in page, page
    page = Browser().get("/Laptop/dell")[1]
    assert "XPS13" in page and "HP15" not in page, page
    for path in ["/Laptop/acer", "/Laptop/master"]:
        assert "category_name=Dell" in Browser().get(path)[1], path


@test
def get_record_shows_the_values_passed():
    page = Browser().get("/Laptop/get_record", name="HP15", type="ultrabook", gen="8th", price="500")[1]
    assert "ultrabook 8th 500" in page and "HP15 spec" in page, page


@test
def rating_adds_to_product():
    user = Browser()
    user.get("/Laptop/get_record1", name="HP15")
    assert "Thank you" in user.get("/Laptop/Rating", rating="4")[1]
    assert "Rating: 4" in user.get("/Laptop/get_record1", name="HP15")[1]


@test
def product_update_keeps_image():
    pid = product_id("HP15")
    assert 'value="500"' in admin.get("/Admin/update_product", pId=pid)[1]
    admin.post("/Admin/edit", pId=pid, name="HP15", category="Hp", price="550", specification="new spec", status="available", rating="4", ratecount="1")
    page = Browser().get("/Laptop/get_record1", name="HP15")[1]
    assert "Hp 550" in page and "new spec" in page and "/images/hp15.png" in page and "Rating: 4" in page, page


@test
def product_delete_and_unknown_id():
    add_product("Old", "Hp", "100", "old.png")
    assert "deleted" in admin.get("/Admin/dalete_product1", pId=product_id("Old"))[1]
    assert "Old" not in admin.get("/Admin/update")[1]
    assert admin.get("/Admin/dalete_product1", pId="999") == ("/Admin", admin.get("/Admin/index")[1])


@test
def categories_rename_list_and_delete():
    admin.post("/Admin/add_category", category_name="Acer")
    cid = admin.get("/Admin/u_category")[1].split('">Acer<')[0].rsplit("catId=", 1)[1]
    assert 'value="Acer"' in admin.get("/Admin/U_category1", catId=cid)[1]
    admin.post("/Admin/u_category2", catId=cid, category_name="Acer2")
    assert cid + " Acer2" in admin.get("/Admin/v_category")[1]
    admin.get("/Admin/delete_category", catId=cid)
    assert "Acer" not in admin.get("/Admin/v_category")[1]


@test
def admin_signup_login_profile_and_logout():
    user = Browser()
    assert user.get("/Admin/Profile1")[0] == "/Home/login"
    admin.post("/Admin/signup1", fname="Ada", lname="ada1", email="ada@x.org", password="pw")
    assert user.post("/Home/login1", email="ada@x.org", password="pw")[0] == "/Admin"
    assert "Ada ada1 ada@x.org" in user.get("/Admin/Profile1")[1]
    assert user.get("/Admin/Logout")[0] == "/"
    assert user.get("/Admin/Profile1")[0] == "/Home/login"


@test
def dashboard_links_every_page():
    page = admin.get("/Admin/index")[1]
    for action in ["add_product", "update", "dalete_product", "Signup", "category1", "delete_cat", "u_category", "v_category", "Neworders", "Newcomments", "Profile1", "Logout"]:
        assert '"/Admin/%s"' % action in page, action
        assert admin.get("/Admin/" + action)[0] != "/Home/login", action
    admin.post("/Home/login1", email="root@x.org", password="pw")


@test
def customer_signup_login_and_wrong_password():
    user = Browser()
    user.post("/Home/sign", fname="Ann", lname="ann1", email="ann@x.org", password="pw", status="admin")
    database = sqlite3.connect(os.environ["ROOT"] + "/App_Data/laptopstore.db")
    assert database.execute("select password from logins where email = 'ann@x.org'").fetchone()[0] != "pw"
    assert user.post("/Home/login1", email="ann@x.org", password="bad")[0] == "/Home/login"
    assert user.post("/Home/login1", email="ann@x.org", password="pw")[0] == "/Order/cart"


@test
def user_name_check():
    assert Browser().get("/Home/doesUserNameExist", lname="ann1")[1] == "false"
    assert Browser().get("/Home/doesUserNameExist", lname="free")[1] == "true"


@test
def login_after_product_page_orders_it():
    user = Browser()
    user.get("/Laptop/get_record1", name="XPS13")
    path, page = user.post("/Home/login1", email="ann@x.org", password="pw")
    assert path == "/Order/cart" and "XPS13 1 900 pending" in page, page
    other = Browser()
    other.post("/Home/sign", fname="Ben", lname="ben1", email="ben@x.org", password="pw")
    other.get("/Laptop/get_record1", name="HP15")
    other.post("/Home/login1", email="ben@x.org", password="pw")
    page = admin.get("/Admin/Neworders")[1]
    assert "XPS13 1 900 pending" in page and "Customer: Ann ann1" in page and "Customer: Ben ben1" in page, page


@test
def login_signup_and_logout():
    user = Browser()
    assert "/Home/Signup" in user.get("/Home/Login_Signup")[1]
    user.post("/Home/login1", email="ann@x.org", password="pw")
    assert user.get("/Home/Login_Signup")[0] == "/Order/cart"
    assert user.get("/Home/logout")[0] == "/"
    path, page = user.get("/Home/Login_Signup")
    assert path == "/Home/Login_Signup" and "category_name=Hp" in page, page


@test
def search_lists_matches_or_search1():
    assert "get_record1?name=XPS13" in Browser().get("/Home/search", search="XP", sel="name")[1]
    page = Browser().get("/Home/search", search="Del", sel="category")[1]
    assert "XPS13" in page and "HP15" not in page, page
    assert Browser().get("/Home/search", search="zzz", sel="name")[0] == "/Home/search1"


@test
def contact_message_reaches_newcomments():
    assert Browser().post("/Home/contact1", name="Bob", email="b@x.org", phone="123", comments="Great store")[0] == "/"
    assert "Bob b@x.org 123: Great store" in admin.get("/Admin/Newcomments")[1]



failed = 0
for function in tests:
    try:
        function()
        print("PASS", function.__name__)
    except Exception:
        failed += 1
        print("FAIL", function.__name__)
        traceback.print_exc()
print("%d passed, %d failed" % (len(tests) - failed, failed))
sys.exit(1 if failed else 0)
